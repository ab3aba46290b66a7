using System.Linq;
using Funly.SkyStudio;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class PlayLevelTests : EngineTest {
    static string[] Spawned => ObstacleGenerator2.Instance.generatedObjects.Select(o => o.name).ToArray();

    /// <summary>Ocean Drift (level 2) has no cut scene and opens with an obstacle section.</summary>
    [Fact]
    public void ChoosingALevelLoadsItsThemeMusicAndFirstSection() {
        Boot();
        Do("level 2", "wait 1.6");

        Assert.Equal("GameplayScene", SceneManager.GetActiveScene().name);
        Assert.Equal("Level2", GameManager.Instance.currentLevel.fileName);
        Assert.Equal("OceanSky", Find<TimeOfDayController>().skyProfile.name);
        BackgroundGenerator scenery = BackgroundGenerator.Instance;
        Assert.NotEmpty(scenery.generatedObjects);
        Assert.All(scenery.generatedObjects, rock => {
            Assert.StartsWith("OceanRock", rock.name);
            Assert.Equal(35f, Mathf.Abs(rock.transform.position.x));
        });
        Assert.Equal("OceanTheme", AudioPlayer.Instance.musicLayer.clip.name);
        Assert.True(AudioPlayer.Instance.musicLayer.isPlaying);
        Assert.Equal(0, LevelManager.Instance.currentSectionIndex);
        Assert.Equal(new[] { "SectionStartTrigger", "MoveableGrinder" }, Spawned.Take(2).Select(n => n.Replace("(Clone)", "")));
        Assert.NotNull(GameObject.Find("GamePlayUI"));
    }

    /// <summary>Canyon Run (level 1) opens with its intro cut scene: slow flight, the music at 1 s,
    /// the level at 3 s, then its first section, a dialog.</summary>
    [Fact]
    public void ALevelWithACutSceneStartsAfterItsIntro() {
        Boot();
        Do("level 1", "wait 1.2");
        Assert.Equal("RetroWaveSky", Find<TimeOfDayController>().skyProfile.name);
        Assert.Equal("CanyonRock", BackgroundGenerator.Instance.objectToGenerateName);
        // Canyon rocks lie at a random angle once they start (Rotator.randomStartRotation).
        Assert.Contains(BackgroundGenerator.Instance.generatedObjects, rock => rock.transform.eulerAngles != Vector3.zero);
        Assert.Equal(5f, PlayerController.Instance.speed);
        Assert.DoesNotContain("Play CanyonTheme", Output);
        Assert.Null(GameObject.Find("GamePlayUI"));

        Do("wait 4.3");
        Assert.Contains("[AudioSource] Play CanyonTheme", Output);
        Assert.Equal(15f, PlayerController.Instance.speed);
        Assert.NotNull(GameObject.Find("DialogCanvas"));
        Assert.Empty(Spawned);
    }
}
