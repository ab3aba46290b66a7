using UnityEngine;
using Xunit;

/// <summary>Flying in Canyon Run's opening (level 1): from 1 s after its load the controls are on and
/// nothing stands in the way until the intro ends at 3 s (speed 5, then 15) and the first section's
/// dialog takes the controls at 5 s.</summary>
public class FlyTests : LevelTest {
    static void Swipe(int dx, int dy) => Do("touch began", $"touch moved {dx} {dy}", "touch ended");

    static bool Shooting => Craft.GetComponent<PlayerGunController>().shooting;

    [Fact]
    public void SwipesTapAndLongPressFlyTheCraft() {
        Play(1, 1.5f);
        Swipe(0, 300);
        Assert.Equal(1, Craft.currentElevationIndex);
        Do("wait 0.2");
        Assert.InRange(Craft.transform.position.y, 2.6f, 6.5f);
        Swipe(0, -300);
        Assert.Equal(0, Craft.currentElevationIndex);
        Do("touch began", "touch ended");
        Assert.Equal(-90f, Craft.rotation);

        Swipe(300, 0);
        Do("wait 0.6");
        Assert.True(Craft.boosting);
        Assert.Equal(25f, Craft.speed);
        Swipe(-300, 0);
        Do("wait 0.4");
        Assert.False(Craft.boosting);
        Assert.Equal(5f, Craft.speed);

        Do("touch began", "wait 0.35");
        Assert.True(Shooting);
        Assert.NotEmpty(Live("PlayerBullet"));
        Do("touch ended");
        Assert.False(Shooting);
        Assert.Equal(-90f, Craft.rotation); // letting go of a long press is no tap
    }

    [Fact]
    public void ArrowKeysAndPadFlyTheCraftAsWell() {
        Play(1, 1.5f);
        Do("key UpArrow");
        Assert.Equal(1, Craft.currentElevationIndex);
        Do("pad DPadDown");
        Assert.Equal(0, Craft.currentElevationIndex);
        Do("key Space", "pad Action4");
        Assert.Equal(0f, Craft.rotation);
        Assert.Equal(-180f, Craft.virtualRotation);
        Do("key RightArrow", "wait 0.6");
        Assert.Equal(25f, Craft.speed);
        Do("key LeftArrow", "wait 0.4");
        Assert.False(Craft.boosting);
        Do("padhold Action1");
        Assert.True(Shooting);
        Do("padrelease Action1");
        Assert.False(Shooting);
    }

    [Fact]
    public void ButtonsOptionShowsTheButtonsThatDriveTheCraft() {
        Do("pref BUTTONSOPTION 1");
        Play(1, 1.5f);
        Assert.Null(GameObject.Find("SwipeControl"));
        Swipe(0, 300); // no swipe area: a swipe outside the buttons does nothing
        Assert.Equal(0, Craft.currentElevationIndex);

        Do("touch began 180 620", "touch ended"); // UpButton
        Assert.Equal(1, Craft.currentElevationIndex);
        Do("touch began 180 260", "touch ended"); // DownButton
        Assert.Equal(0, Craft.currentElevationIndex);
        Do("touch began 900 980", "touch ended"); // RotateButton
        Assert.Equal(-90f, Craft.rotation);
        Do("touch began 900 620", "wait 0.6"); // BoostButton, held
        Assert.Equal(25f, Craft.speed);
        Do("touch ended", "wait 0.4");
        Assert.False(Craft.boosting);
        Do("touch began 900 260"); // ShootButton, held
        Assert.True(Shooting);
        Do("touch ended");
        Assert.False(Shooting);
    }

    [Fact]
    public void LanesStopAtTheLowestAndTheHighest() {
        Play(1, 1.5f);
        Do("key DownArrow");
        Assert.Equal(0, Craft.currentElevationIndex);
        Do("key UpArrow", "key UpArrow", "key UpArrow");
        Assert.Equal(2, Craft.currentElevationIndex);
        Do("wait 1.5");
        Assert.Equal(10.5f, Craft.transform.position.y, 3);
    }

    /// <summary>GameEnd's opening broadcasts Disable Movement, Rotation and Boost: in button mode
    /// their buttons hide, and neither keys nor buttons move, roll or boost the Craft.</summary>
    [Fact]
    public void DisableBroadcastsHideTheirButtonsAndIgnoreTheirMoves() {
        Do("pref BUTTONSOPTION 1");
        Boot();
        GameManager.Instance.loadLevelByName("GameEnd");
        Do("wait 1.5", "key UpArrow", "key Space", "key RightArrow", "wait 0.1");
        Assert.Equal(0, Craft.currentElevationIndex);
        Assert.Equal(0f, Craft.rotation);
        Assert.False(Craft.boosting);
        foreach (string hidden in new[] { "UpButton", "DownButton", "RotateButton", "BoostButton" })
            Assert.Null(GameObject.Find(hidden));
        Assert.NotNull(GameObject.Find("ShootButton"));
    }

    /// <summary>Canyon Run's first section is a dialog: it sends Disable Controls. The craft enters
    /// it in the middle lane, where a move either way would show.</summary>
    [Fact]
    public void DialogDisablesTheControls() {
        Play(1, 1.5f);
        Do("key UpArrow", "wait 4.1");
        Assert.True(GameObject.Find("DialogCanvas") != null);
        Do("key UpArrow", "key Space", "key RightArrow", "padhold Action1", "wait 0.1");
        Swipe(0, -300);
        Assert.Equal(1, Craft.currentElevationIndex);
        Assert.Equal(0f, Craft.rotation);
        Assert.False(Craft.boosting);
        Assert.False(Shooting);
    }

    [Fact]
    public void BoostRunsOutAndIgnoresAnotherSwipeMeanwhile() {
        Play(1, 3.5f);
        var bar = GameObject.Find("BoostNotifierFill").GetComponent<UnityEngine.UI.Image>();
        Do("key RightArrow", "wait 1");
        Assert.Equal(35f, Craft.speed);
        Assert.InRange(bar.fillAmount, 0.5f, 0.7f);
        Do("key RightArrow");
        Assert.Equal(35f, Craft.speed);
        Do("wait 1.9");
        Assert.False(Craft.boosting);
        Assert.Equal(15f, Craft.speed);
        Assert.InRange(bar.fillAmount, 0f, 0.05f);
    }
}
