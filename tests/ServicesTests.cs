/*
 * Checks the game's calls to outside services, read back from the harness output. The facts cover
 * the leaderboard shown from the menu and from a level, a failing remove-ads purchase, and the
 * interstitial ad count. Ads counts the ShowInterstitialAd log lines. Retry calls restartLevel the
 * way the retry button does, then waits a second each time for the reload.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class ServicesTests : EngineTest {
    int Ads => Regex.Matches(Output, @"\[Advertising\] ShowInterstitialAd").Count;

    /// <summary>The retry button's call, then the reload of the level.</summary>
    static void Retry(int times) {
        for (int i = 0; i < times; i++) {
            GameManager.Instance.restartLevel();
            Do("wait 1");
        }
    }

    [Fact]
    public void MenuShowsTheLeaderboardByName() {
        Boot();
        Do("click LeaderboardsButton");
        // With no level played, the menu's button opens the Tutorial board with no score.
        Assert.Contains("[GameServices] ShowLeaderboardUI Tutorial no score", Output);
        Assert.Contains("LeaderBoards for Tutorial", Output);
    }

    [Fact]
    public void LevelShowsTheLeaderboardOfTheCurrentLevel() {
        Boot();
        Do("level 1", "wait 1");
        // Reported to the current level's board, whatever name is passed.
        GameManager.Instance.reportHighScore("Tutorial", 900);
        // The level-complete screen's button (hidden until the level ends).
        Engine.Objects.First(o => o.name == "LeaderboardButton").GetComponent<ButtonController>().ShowLeaderBoards();
        // The board name and the best of 900 both come from Canyon Run, the level loaded above.
        Assert.Contains("[GameServices] ShowLeaderboardUI Canyon Run best 900", Output);
        Assert.Contains("LeaderBoards for Canyon Run", Output);
    }

    [Fact]
    public void RemoveAdsPurchaseFails() {
        Boot();
        Do("click RemoveAdsButton");
        Assert.Contains("[InAppPurchasing] Purchase remove_ads: failed", Output);
        Assert.Contains("The purchase of product remove_ads has failed.", Output);
        Assert.False(GameManager.Instance.AdsPurchased());
    }

    [Fact]
    public void RetriesCountAgainFromEachLevelLoad() {
        Boot();
        Do("level 1", "wait 1");
        Retry(2);
        Do("level 1", "wait 1");
        Retry(1);
        // There are two retries, then a fresh load, then one more retry. Since the count restarts
        // at each load, these three retries show no ad.
        Assert.Equal(0, Ads);
    }
}
