using System.IO;
using UnityEngine;
using Xunit;

public class LevelCompleteTests : LevelTest {
    /// <summary>Level3: through the middle gap over its gem (one fragment), then the rest of the
    /// level skipped; the score screen has counted up 6 s after.</summary>
    static void CompleteLevel3WithAGem() {
        Play(3);
        Do("pad DPadUp", "wait 6");
        EndSections(3);
        Do("wait 6");
    }

    [Fact]
    public void ScoreScreenShowsFragmentsTimeAndScoreAndANewBestIsKeptForTheNextStart() {
        string prefs = Path.GetTempFileName();
        try {
            PlayerPrefs.FilePath = prefs;
            CompleteLevel3WithAGem();

            float time = LevelSessionController.Instance.getLevelTime();
            int score = Mathf.RoundToInt(1 / time * 1000);
            Assert.Equal("1", Shown("FragmentsScoreText"));
            Assert.Equal(time.ToString("N2"), Shown("TimeScoreText"));
            Assert.Equal(score.ToString(), Shown("TotalScoreText"));
            Assert.NotNull(Shown("NewHighScoreLabel"));
            Assert.Contains("[GameServices] ReportScore Time Trial " + score, Output);

            // A new start reads the stored best into the level list.
            Engine.Reset();
            Scenes.RegisterAll();
            PlayerPrefs.FilePath = prefs;
            Boot();
            Assert.Equal(score, GameManager.Instance.levels.levels[3].best);
        } finally {
            File.Delete(prefs);
        }
    }

    [Fact]
    public void ALowerScoreShowsTheStandingBest() {
        Do("pref Level3 99999");
        CompleteLevel3WithAGem();

        Assert.Equal("Best  99999", Shown("HighScoreText"));
        Assert.Null(Shown("NewHighScoreLabel"));
        Assert.DoesNotContain("ReportScore", Output);
        Assert.Equal(99999, PlayerPrefs.GetInt("Level3"));
    }

    [Theory]
    [InlineData(1, 5.6f, "Level2")]
    [InlineData(3, 1.6f, "GameEnd")] // the last of the list
    public void NextLevelLoadsTheFollowingLevel(int level, float start, string next) {
        Play(level, start);
        EndSections(3);
        Do("wait 6", "click NextLevelButton", "wait 1.5");

        Assert.Equal(next, GameManager.Instance.currentLevel.fileName);
        Assert.Equal(next, LevelManager.Instance.GetLevel().name);
    }

    /// <summary>Next, pressed as soon as the screen shows (3 s), loads Level1 before the ended
    /// level's craft is put away (5 s): Level1's craft stays.</summary>
    [Fact]
    public void ATutorialEndsOnTheTutorialCompleteScreenAndItsNextLeadsOn() {
        Play(0, 1.5f);
        EndSections(8);
        Do("wait 3.2");

        Assert.NotNull(GameObject.Find("TutorialCompleteScreen"));
        Assert.Null(GameObject.Find("ChallengeCompleteScreen"));
        Assert.Equal(1, PlayerPrefs.GetInt("TutorialComplete"));

        Do("click TutorialNextButton", "wait 2");
        Assert.Equal("Level1", LevelManager.Instance.GetLevel().name);
        Assert.True(Craft.gameObject.activeSelf);
    }
}
