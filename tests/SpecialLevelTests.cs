/*
 * Loads two levels that are reached by name or by a hidden button rather than from the menu list.
 * The easter egg is opened from the credits screen after 13.5 s of waiting, and GameEnd through
 * loadLevelByName. Each fact checks the level file and dialog that were loaded, and for GameEnd
 * the later move to the credits scene.
 */
using Funly.SkyStudio;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>The levels outside the menu's list, loaded by name.</summary>
public class SpecialLevelTests : EngineTest {
    [Fact]
    public void CreditsEasterEggButtonLoadsItWithItsThemeMusicAndDialog() {
        Boot();
        Do("click CreditsButton", "wait 13.5", "click EasterEggButton", "wait 3");
        Assert.Equal("GameplayScene", SceneManager.GetActiveScene().name);
        Assert.Equal("EasterEgg", GameManager.Instance.currentLevel.fileName);
        Assert.Equal("OceanSky", Find<TimeOfDayController>().skyProfile.name);
        Assert.Equal("BossTheme", AudioPlayer.Instance.musicLayer.clip.name);
        Assert.NotNull(GameObject.Find("DialogCanvas"));
    }

    /// <summary>GameEnd plays its cut scene: the level (its dialog) from 2 s, the credits at 15 s.</summary>
    [Fact]
    public void GameEndLoadsByNameAndItsCutSceneEndsInTheCredits() {
        Boot();
        GameManager.Instance.loadLevelByName("GameEnd");
        Do("wait 4.5");
        Assert.Equal("GameEnd", GameManager.Instance.currentLevel.fileName);
        Assert.NotNull(GameObject.Find("DialogCanvas"));
        // At 15 s in all (4.5 + 10.5) the gameplay scene is still active; the credits scene is
        // active only after the further 1.5 s.
        Do("wait 10.5");
        Assert.Equal("GameplayScene", SceneManager.GetActiveScene().name);
        Do("wait 1.5");
        Assert.Equal("CreditsScene", SceneManager.GetActiveScene().name);
        Assert.Contains("screen_name=Credits", Output);
    }
}
