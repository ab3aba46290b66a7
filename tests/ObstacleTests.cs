using System;
using System.Linq;
using com.ootii.Messages;
using UnityEngine;
using Xunit;

public class ObstacleTests : LevelTest {
    int passed;

    public ObstacleTests() {
        MessageDispatcher.AddListener("PassedBlock", m => passed++);
    }

    /// <summary>Level1 with the story option off (no dialog): its first section starts after the
    /// 3 s intro.</summary>
    [Fact]
    public void ObstaclesAppearAtTheFilesPositionsAsTheCraftComesNear() {
        Do("pref SKIPSTORYOPTION 1");
        Play(1, 5.8f);

        // Level1's first section: 40 ahead of the craft, a 20 lead-in, then each file distance;
        // what lies beyond 150 of the craft is not there yet.
        float z0 = GameManager.Instance.currentInitialPlayerPosition.z;
        string Placed() => string.Join(", ", ObstacleGenerator2.Instance.generatedObjects.Select(o => FormattableString.Invariant(
            $"{o.name.Replace("(Clone)", "")} {o.transform.position.y} {Mathf.Round(o.transform.position.z - z0)}")));
        Assert.Equal("SectionStartTrigger 0 40, BlockLowerHorizontal 0 60, GreenGem 6.5 85, BlockMidVertical 0 100, " +
            "Tower 2.5 125, GreenGem 10.5 145, BlockUpperHorizontal 0 160", Placed());
        // The start trigger shows its marker on a level's first section.
        Assert.True(ObstacleGenerator2.Instance.generatedObjects[0].transform.GetChild(0).gameObject.activeSelf);
        Do("wait 2");
        Assert.EndsWith("BlockUpperHorizontal 0 160, Grinder 6.5 185", Placed());
        // The screen shows them ahead of the craft, each with its height, the invisible trigger not.
        Do("screen");
        Assert.Matches(@"ahead \d+: BlockLowerHorizontal/Wall y 0\n  ahead \d+: GreenGem/Gem y 6.5", Output);
        Assert.DoesNotContain("Trigger", Output);
    }

    [Fact]
    public void GapsPassInTheirLaneAndRollAndAGemAddsAFragment() {
        Do("pref SKIPSTORYOPTION 1");
        Play(1, 9);
        // Through the low flat gap as it starts; then up and rolled, over the gem, through the
        // middle upright gap.
        Assert.Equal(1, passed);
        Do("pad DPadUp", "pad Action4", "wait 2.5", "screen");
        Assert.Contains("Player at (0, 6.5, ", Output);
        Assert.Contains("roll 270", Output);

        Assert.Equal(2, passed);
        Assert.True(Craft.gameObject.activeSelf);
        Assert.Equal(1f, LevelSessionController.Instance.getNumberOfFragments());
        Assert.Equal("1", Shown("FragmentsCollectedText"));
        Assert.Contains("[AudioSource] PlayOneShot GreenGemCollection", Output);
    }

    [Theory]
    [InlineData(false)] // low lane at Level3's middle flat gap
    [InlineData(true)]  // in its lane, rolled
    public void AGapCrashesTheCraftOutOfItsLaneOrRoll(bool inLaneRolled) {
        Play(3);
        if (inLaneRolled) Do("pad DPadUp", "pad Action4");
        Do("wait 5");

        Assert.Equal(0, passed);
        Assert.True(Crashed);
        Assert.Contains("level_failed_event level_name=Time Trial obstacle_name=BlockMidHorizontal(Clone)", Output);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void ABoostSmashesADestructionBlockThatElseCrashes(bool boost) {
        // The tutorial's boost section: a block in the low lane, 45 ahead.
        Play(0, 1.5f);
        EndSections(5);
        Do("wait 1.2");
        if (boost) Do("key RightArrow");
        Do("wait 2");

        Assert.Equal(!boost, Crashed);
        Assert.Equal(boost, Output.Contains("PlayOneShot WallDestruction"));
        Assert.False(ObstacleGenerator2.Instance.generatedObjects.First(o => o.name.StartsWith("LowerDestr")).transform.GetChild(0).gameObject.activeSelf);
    }

    [Fact]
    public void AShootableBlockBreaksOnItsSecondHit() {
        // The tutorial's combat section: a wall with a block in the low lane, 45 ahead.
        Play(0, 1.5f);
        EndSections(7);
        Do("wait 0.6");
        GameObject wall = ObstacleGenerator2.Instance.generatedObjects.First(o => o.name.StartsWith("LowerShootableBlock"));
        GameObject block = wall.transform.GetChild(0).GetChild(0).gameObject;

        // One shot: it stops at the block (a shot lives 1 s), which holds.
        Do("padhold Action1", "wait 0.1", "padrelease Action1", "wait 0.4");
        Assert.Empty(Live("PlayerBullet"));
        Assert.True(block.activeSelf);
        Assert.True(wall.GetComponent<Collider>().enabled);

        // The second breaks it and opens the wall: the craft flies through and ends the level.
        Do("padhold Action1", "wait 0.1", "padrelease Action1", "wait 0.3");
        Assert.False(block.activeSelf);
        Assert.False(wall.GetComponent<Collider>().enabled);
        Do("wait 2");
        Assert.True(Craft.gameObject.activeSelf);
        Assert.Contains("tutorial_complete", Output);
    }
}
