using System;
using System.Linq;
using System.Text.RegularExpressions;
using com.ootii.Messages;
using UnityEngine;
using Xunit;

/// <summary>Each boss in the real level that holds it, started at the boss's section.</summary>
public class BossTests : LevelTest {
    int Shots => Regex.Matches(Output, "PlayOneShot DisruptorGun").Count;

    /// <summary>Holds the guns and flies each frame toward the lane and roll that aim names, until
    /// the section ends, the craft crashes or the time is up.</summary>
    static void Fight(float seconds, Func<(int lane, bool roll)> aim) {
        int section = Section;
        Do("padhold Action1");
        for (float end = Time.time + seconds; Time.time < end && Section == section && Craft.gameObject.activeSelf;) {
            var (lane, roll) = aim();
            if (lane > Craft.currentElevationIndex) Do("pad DPadUp");
            else if (lane < Craft.currentElevationIndex) Do("pad DPadDown");
            else if (roll != (Craft.rotation != 0)) Do("pad Action4");
            else Engine.Frame();
        }
    }

    /// <summary>The boss's section was the level's last: the level ends with the craft whole.</summary>
    static void AssertTheLevelEnds(int bossSection) {
        Assert.True(Craft.gameObject.activeSelf);
        Assert.Equal(bossSection + 1, Section);
        Do("wait 3.1");
        Assert.NotNull(GameObject.Find("ChallengeCompleteScreen"));
    }

    /// <summary>Canyon Run's section 2: after its 5.5 s entry the block boss fires gap walls, which
    /// the craft flies through (lane and roll of the wall's tag) while it shoots the boss down.</summary>
    [Fact]
    public void BlockBossFiresGapWallsAndFallsToTheGuns() {
        int passed = 0;
        MessageDispatcher.AddListener("PassedBlock", m => passed++);
        StartAt("Level1", 2);
        Do("wait 4.2");
        Assert.Single(Live("BlockBoss(Clone)"));
        Assert.Contains("PlayOneShot BossIntro", Output);

        Fight(30, () => {
            GameObject wall = Live("Projectile").Where(w => w.transform.position.z > Craft.transform.position.z)
                .OrderBy(w => w.transform.position.z).FirstOrDefault();
            return wall == null ? (Craft.currentElevationIndex, Craft.rotation != 0) : ("LMU".IndexOf(wall.tag[0]), wall.tag[1] == 'V');
        });
        Assert.True(passed >= 3 && Shots >= 3, passed + " walls passed, " + Shots + " shots");
        Assert.Empty(Live("BlockBoss(Clone)"));
        AssertTheLevelEnds(2);
    }

    /// <summary>The Easter egg's section 2: the swing boss swings the arms on two of the three lanes,
    /// each sending a bar down its lane; it has no health and never ends its section.</summary>
    [Fact]
    public void SwingBossSendsBarsDownTwoLanes() {
        StartAt("EasterEgg", 2);
        Do("wait 1.1");
        Assert.Single(Live("SwingBoss(Clone)"));
        Do("wait 1.7");
        float[] heights = Live("SwingBossBullet").Select(b => b.transform.position.y).Distinct().ToArray();
        Assert.Equal(2, heights.Length);
        Assert.All(heights, y => Assert.Contains(y, Craft.elevations));
        Assert.Equal(2, Section);
    }

    /// <summary>Ocean Drift's section 3: the target boss's modules drop into the three lanes; five
    /// hits bring each down, and with the last the section ends.</summary>
    [Fact]
    public void TargetBossModulesFallToTheGunsLaneByLane() {
        StartAt("Level2", 3);
        Do("wait 2");
        TargetBossModuleController[] modules = Find<TargetBossController>().targetBossModules;
        Assert.Equal(Craft.elevations, modules.Select(m => m.transform.position.y));

        Fight(10, () => (Array.FindIndex(modules, m => m.gameObject.activeSelf), false));
        Assert.All(modules, m => Assert.False(m.gameObject.activeSelf));
        AssertTheLevelEnds(3);
    }

    /// <summary>Time Trial's section 2: the tri-level boss's turrets fire in turn down their lanes.
    /// The craft drains one turret after another, slipping to the nearest lane while a shot comes
    /// down its own; the boss falls once all three recharge at the same time.</summary>
    [Fact]
    public void TriLevelBossFiresInTurnAndFallsWhenAllTurretsRecharge() {
        StartAt("Level3", 2);
        Do("wait 1.1");
        TriLevelBossModuleController[] turrets = Find<TriLevelBossController>().TriLevelBossModules;
        bool ShotAt(int lane) => Live("TriLevelBossBullet").Any(b => Mathf.Abs(b.transform.position.y - Craft.elevations[lane]) < 1
            && b.transform.position.z - Craft.transform.position.z is > -2 and < 25);

        Fight(30, () => {
            int lane = Array.FindIndex(turrets, t => !t.inChargeState());
            return (ShotAt(lane) ? Enumerable.Range(0, 3).Where(l => !ShotAt(l)).OrderBy(l => Math.Abs(l - lane)).First() : lane, false);
        });
        Assert.True(Shots >= 3, Shots + " shots");
        Assert.Empty(Live("TriLevelBoss(Clone)"));
        AssertTheLevelEnds(2);
    }

    /// <summary>The last turret drains in a frame the boss is due to fire in (with no interval it
    /// fires every frame): it falls and fires no more.</summary>
    [Fact]
    public void TriLevelBossFallsInAFrameItIsDueToFire() {
        StartAt("Level3", 2);
        Do("wait 4.2");
        TriLevelBossController boss = Find<TriLevelBossController>();
        boss.initialFiringSpeed = 0;
        Do("wait 1");
        Assert.True(Shots > 0);
        foreach (TriLevelBossModuleController turret in boss.TriLevelBossModules) {
            turret.SetCharge(1);
            turret.gameObject.SendMessage("OnCollisionEnter", null);
        }
        int shots = Shots;
        Engine.Frame();
        Assert.Equal(shots, Shots);
        Assert.Empty(Live("TriLevelBoss(Clone)"));
        Assert.Equal(3, Section);
    }
}
