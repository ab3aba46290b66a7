using System;
using UnityEngine;
using Xunit;

/// <summary>Helpers of the section tests: a level started at one of its sections.</summary>
public abstract class SectionTest : EngineTest {
    /// <summary>Boots, chooses the level by file name (a level of the list as its menu button does,
    /// another by name) and starts it at a section: a tutorial resumes there as after a retry
    /// (GameManager's index); other levels have no resume, so LevelManager's index is set before
    /// its sections start.</summary>
    protected static void StartAt(string file, int section) {
        Boot();
        MenuLevel entry = Array.Find(GameManager.Instance.levels.levels, l => l.fileName == file);
        if (entry != null) GameManager.Instance.loadLevel(entry);
        else GameManager.Instance.loadLevelByName(file);
        Engine.Frame();
        GameManager.Instance.currentSectionIndex = section;
        while (LevelManager.Instance == null) Engine.Frame();
        LevelManager.Instance.currentSectionIndex = section;
    }

    protected static int Section => LevelManager.Instance.currentSectionIndex;
    protected static bool Shown(string name) => GameObject.Find(name) != null;
}

public class SectionTests : SectionTest {
    /// <summary>Ocean Drift's section 1 is an interval of 2 s (game UI hidden), then obstacles.</summary>
    [Fact]
    public void IntervalSectionMovesOnAfterItsTime() {
        StartAt("Level2", 1);
        Do("wait 2.9");
        Assert.Equal(1, Section);
        Assert.False(Shown("GameVariablesPanel"));
        Do("wait 0.2");
        Assert.Equal(2, Section);
        Assert.True(Shown("GameVariablesPanel"));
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
