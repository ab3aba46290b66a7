/*
 * Drives level 2 through the pause menu. Escape sets the time scale to 0, shows the pause menu,
 * stops the music and holds the craft in place. The resume button restores all of them. A second
 * Escape while paused leaves for the main menu with the time scale back at 1.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>Pausing Ocean Drift (level 2) in its first, free second of flight.</summary>
public class PauseTests : EngineTest {
    static AudioSource Music => AudioPlayer.Instance.musicLayer;

    [Fact]
    public void EscapePausesAndResumeGoesOn() {
        Boot();
        Do("level 2", "wait 1.5");
        Transform craft = PlayerController.Instance.transform;
        Assert.True(Music.isPlaying);

        Do("key Escape");
        // z is read right after pausing, so the later equality shows the craft did not move while
        // time was stopped.
        float z = craft.position.z;
        Do("wait 0.5");
        Assert.Equal(0f, Time.timeScale);
        Assert.NotNull(GameObject.Find("PauseMenu"));
        Assert.False(Music.isPlaying);
        Assert.Equal(z, craft.position.z);

        Do("click ResumeButton", "wait 0.5");
        Assert.Equal(1f, Time.timeScale);
        Assert.Null(GameObject.Find("PauseMenu"));
        Assert.True(Music.isPlaying);
        Assert.InRange(craft.position.z, z + 7, z + 8);
    }

    [Fact]
    public void EscapeWhilePausedReturnsToTheMainMenu() {
        Boot();
        Do("level 2", "wait 1.5", "key Escape", "key Escape", "wait 1");
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
        Assert.Equal(1f, Time.timeScale);
    }
}
