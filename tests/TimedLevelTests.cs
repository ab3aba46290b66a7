using Xunit;

/// <summary>Level3 (time limit 10): its timed sections start the countdown at their start trigger.
/// Through its gaps at the base speed (15) they take 11.8 s; boosted, 5.6 s.</summary>
public class TimedLevelTests : LevelTest {
    static float Left => LevelSessionController.Instance.getLevelTimeLeft();

    [Fact]
    public void CountdownHoldsBetweenTimedSectionsAndRunsOutOnACraftAtTheBaseSpeed() {
        Play(3);
        Assert.Equal("10.00", Shown("TimeLeftText"));
        // Middle gap and gem, low gap and gem, to the first section's end trigger.
        Do("pad DPadUp", "wait 5.7", "pad DPadDown", "wait 4.2");
        Assert.Equal(2f, LevelSessionController.Instance.getNumberOfFragments());
        float left = Left;
        Do("wait 2");
        Assert.Equal(left, Left);

        // Through the high gap, then the time is up before the second section's end.
        Do("pad DPadUp", "pad DPadUp", "wait 3.5");
        Assert.True(Crashed);
        Assert.Equal("0.00", Shown("TimeLeftText"));
        Assert.DoesNotContain("level_failed_event", Output);
        // The game-over screen read the session: the elapsed time stops too.
        float elapsed = LevelSessionController.Instance.getLevelTime();
        Do("wait 2");
        Assert.Equal(elapsed, LevelSessionController.Instance.getLevelTime());
    }

    /// <summary>Three boosts (RightArrow), the lanes changed on the way.</summary>
    [Fact]
    public void ABoostedRunBeatsTheClock() {
        Play(3);
        Do("pad DPadUp", "wait 1.3", "key RightArrow", "wait 1.8", "pad DPadDown", "wait 1", "key RightArrow",
            "wait 1.5", "pad DPadUp", "pad DPadUp", "wait 1.4", "key RightArrow", "wait 2.9");
        Assert.True(Craft.gameObject.activeSelf);
        Assert.Equal(3f, LevelSessionController.Instance.getNumberOfFragments());
        Assert.InRange(Left, 4f, 5f);
        Assert.Equal(2, Section);
    }

    [Fact]
    public void CountdownStopsWhenTheLevelEnds() {
        Play(3);
        Do("wait 3.5");
        EndSections(3);
        float left = Left;
        Assert.True(left < 10);
        Do("wait 2");
        Assert.Equal(left, Left);
    }
}
