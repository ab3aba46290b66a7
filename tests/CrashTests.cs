/*
 * Plays levels until the craft crashes and checks what follows: the game-over tip appears only
 * after the screen darkens, the menu button leads to MainMenu, Retry reloads the level without its
 * dialog and intro while restoring its speed, music, UI and obstacles, and an interstitial ad is
 * logged on the third retry unless remove_ads is owned.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class CrashTests : LevelTest {
    [Fact]
    public void GameOverScreenShowsATipAndItsMenuButtonLeads() {
        Play(3);
        // The test expects level 3 to have crashed the craft within five seconds of play.
        Do("wait 5");
        Assert.True(Crashed);
        // Shown gives null while the tip is not yet visible.
        Assert.Null(Shown("TipText"));

        // The tip shows once the screen has darkened (2 s).
        Do("wait 2");
        Assert.StartsWith("Tip: ", Shown("TipText"));
        Do("click FailedMenuButton", "wait 1.5");
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void RetryReloadsTheLevelWithoutItsDialogsOrIntro() {
        // Level1: the intro, the dialog (skipped here), then the low lane crashes at the middle gap.
        Play(1, 5.6f);
        Assert.NotNull(GameObject.Find("DialogCanvas"));
        EndSections(1);
        Do("wait 7.5");
        Assert.True(Crashed);

        Do("click RetryButton", "click RetryButton", "wait 1.6");   // the second press meets a disabled button
        // Only the press that reloaded counts: the second click on the disabled button must not
        // make this 2.
        Assert.Equal(1, GameManager.Instance.retries);
        // After the retry only the obstacles and bossFight sections remain; the dialog and intro
        // sections of the first run are gone.
        Assert.Equal(new[] { "obstacles", "bossFight" }, LevelManager.Instance.GetLevel().levelSections.Select(s => s.sectionType));
        Assert.Null(GameObject.Find("DialogCanvas"));
        Assert.Equal(15, PlayerController.Instance.speed);
        Assert.Equal("CanyonTheme", AudioPlayer.Instance.musicLayer.clip.name);
        Assert.NotNull(GameObject.Find("GamePlayUI"));
        Assert.Equal("BlockLowerHorizontal", ObstacleGenerator2.Instance.obstaclesToGenerate[1].obstacleType);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void EveryThirdRetryShowsAnAdUnlessAdsWereBought(bool bought) {
        // Owning this product before play means no ad is logged on any retry.
        if (bought) EasyMobile.InAppPurchasing.MarkOwnedForTest("remove_ads");
        Play(3);
        for (int retry = 1; retry <= 3; retry++) {
            Do("wait 5");
            Assert.True(Crashed);
            Do("click RetryButton", "wait 1.6");
            // Output keeps everything logged so far, so retries 1 and 2 expect no ad at all, and
            // retry 3 expects one only when bought is false.
            Assert.Equal(retry == 3 && !bought, Output.Contains("[Advertising] ShowInterstitialAd"));
        }
    }
}
