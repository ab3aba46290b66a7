using TMPro;
using UnityEngine;
using Xunit;

public class TutorialTests : LevelTest {
    const string SwipeUp = "touch began;touch moved 0 300;touch ended", Tap = "touch began;touch ended",
        SwipeLeft = "touch began;touch moved -300 0;touch ended";

    /// <summary>The Tutorial's four prompts (sections 0, 2, 4, 6) with swipes or, with the buttons
    /// option, the on-screen buttons; each gesture a ';'-separated list of commands. A brake before
    /// the boost and a release without a long press do not count.</summary>
    [Theory]
    [InlineData(0, "SwipeText", 0, "Swipe Up and Down To Change Height", SwipeUp, "touch began;touch moved 0 -300;touch ended", SwipeUp)]
    [InlineData(0, "SwipeText", 1, "Press Up and Down to Change Elevation", "touch began 180 620;touch ended", "touch began 180 260;touch ended", "touch began 180 620;touch ended")]
    [InlineData(2, "TapText", 0, "Tap anywhere on the screen to rotate your craft.", Tap, Tap, Tap)]
    [InlineData(2, "TapText", 1, "Press Rotate to rotate your craft", "touch began 900 980;touch ended", "touch began 900 980;touch ended", "touch began 900 980;touch ended")]
    [InlineData(4, "BoostText", 0, "Swipe right to engage booster", SwipeLeft, "touch began;touch moved 300 0;touch ended", SwipeLeft + ";wait 1.1")]
    [InlineData(4, "BoostText", 1, "Press the Boost button to engage booster", "touch began 900 620;wait 0.3", "touch ended;wait 1.1")]
    [InlineData(6, "CombatText", 0, "Press and hold the screen to fire your weapon", Tap, "touch began;wait 0.3;touch ended")]
    [InlineData(6, "CombatText", 1, "Press the Shoot button to fire your weapon", "touch began 900 260;touch ended")]
    public void EachTutorialEndsItsSectionAfterItsGestures(int section, string text, int buttons, string wording, params string[] gestures) {
        Do("pref BUTTONSOPTION " + buttons);
        StartAt("Tutorial", section);
        Do("wait 3.2");
        GameObject prompt = GameObject.Find(text).transform.parent.gameObject;
        Assert.Equal(wording, GameObject.Find(text).GetComponent<TextMeshProUGUI>().text);

        for (int i = 0; i < gestures.Length; i++) {
            Assert.Equal(section, Section);
            Do(gestures[i].Split(';'));
        }
        Assert.Equal(section + 1, Section);
        Assert.False(prompt.activeSelf);
    }

    /// <summary>An unboosted craft crashes into the destruction block of the Tutorial's section 5;
    /// the retry resumes there with the broadcasts of the sections up to it replayed: rotation
    /// (section 2) and boost (section 4) on again, the guns (section 6) still off.</summary>
    [Fact]
    public void ARetriedTutorialResumesAtItsSectionWithTheEarlierBroadcasts() {
        Do("pref BUTTONSOPTION 1");
        StartAt("Tutorial", 5);
        Do("wait 6", "click RetryButton", "wait 2");
        Assert.Equal(1, GameManager.Instance.retries);
        Assert.Equal(5, Section);
        Assert.NotNull(GameObject.Find("RotateButton"));
        Assert.NotNull(GameObject.Find("BoostButton"));
        Assert.Null(GameObject.Find("ShootButton"));
        Assert.Equal("LowerDestructionBlock", ObstacleGenerator2.Instance.obstaclesToGenerate[1].obstacleType);
    }
}
