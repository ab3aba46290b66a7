using Xunit;

/// <summary>Level3 (time limit 25): its timed sections start the countdown at their start trigger.</summary>
public class TimedLevelTests : LevelTest {
    static float Left => LevelSessionController.Instance.getLevelTimeLeft();

    [Fact]
    public void CountdownRunsFromTheTimeLimitAndItsEndCrashesTheCraft() {
        Play(3);
        Assert.Equal("25.00", Shown("TimeLeftText"));
        Do("wait 3.5");
        Assert.InRange(Left, 23.5f, 24.5f);

        // At full speed the level's walls take less than its clock, so the craft is held before
        // the first wall (the speed a cut scene sets) until the time is up.
        LevelManager.Instance.SetPlayerSpeed(0);
        Do("wait 24.2");
        Assert.True(Crashed);
        Assert.Equal("0.00", Shown("TimeLeftText"));
    }

    [Fact]
    public void CountdownHoldsBetweenTimedSectionsAndGoesOnInTheNext() {
        Play(3);
        // Middle gap and gem, low gap and gem, to the first section's end trigger.
        Do("pad DPadUp", "wait 5.7", "pad DPadDown", "wait 4.2");
        Assert.Equal(2f, LevelSessionController.Instance.getNumberOfFragments());
        float left = Left;
        Do("wait 2");
        Assert.Equal(left, Left);
        Do("wait 1");
        Assert.True(Left < left);
    }

    [Fact]
    public void CountdownStopsWhenTheLevelEnds() {
        Play(3);
        Do("wait 3.5");
        EndSections(3);
        float left = Left;
        Assert.True(left < 25);
        Do("wait 2");
        Assert.Equal(left, Left);
    }
}
