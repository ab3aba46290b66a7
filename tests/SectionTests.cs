using UnityEngine;
using Xunit;

public class SectionTests : LevelTest {
    /// <summary>Ocean Drift's section 1 is an interval of 2 s (game UI hidden), then obstacles.</summary>
    [Fact]
    public void IntervalSectionMovesOnAfterItsTime() {
        StartAt("Level2", 1);
        Do("wait 2.9");
        Assert.Equal(1, Section);
        Assert.Null(GameObject.Find("GameVariablesPanel"));
        Do("wait 0.2");
        Assert.Equal(2, Section);
        Assert.NotNull(GameObject.Find("GameVariablesPanel"));
        Assert.Equal("MiddleShootableBlock", ObstacleGenerator2.Instance.obstaclesToGenerate[1].obstacleType);
    }

    /// <summary>Only an obstacle section with none before it gets the first section's lead-in of
    /// 20 (else 5) from its start trigger to its first obstacle: in the Tutorial, section 1 follows
    /// a tutorial section, section 3 follows section 1.</summary>
    [Theory]
    [InlineData(1, 20)]
    [InlineData(3, 5)]
    public void OnlyTheFirstObstacleSectionGetsTheLongLeadIn(int section, float leadIn) {
        StartAt("Tutorial", section);
        Do("wait 1.1");
        var obstacles = ObstacleGenerator2.Instance.obstaclesToGenerate;
        Assert.Equal(leadIn, obstacles[1].obstaclePosition.z - obstacles[0].obstaclePosition.z);
    }
}
