using System.Linq;
using HellTap.PoolKit;
using UnityEngine;
using Xunit;

public class SceneEffectsTests : LevelTest {
    [Fact]
    public void AParticleEffectGoesBackToItsPoolWhenDone() {
        // Level3's low lane crashes at the middle gap, bursting the craft's effect (1.5 s).
        Play(3);
        Do("wait 4.3");
        Assert.True(Crashed);
        GameObject effect = Live("PlaneDestructionParticles").Single();
        Do("wait 1");
        Assert.True(effect.activeSelf);
        Do("wait 0.8");
        Assert.False(effect.activeSelf);
    }

    [Fact]
    public void ARecycledObstacleComesBackWhole() {
        // The tutorial's destruction block, smashed by a boost (its block hidden), as the
        // generator returns it to the pool behind the craft and spawns it again.
        Play(0, 1.5f);
        EndSections(5);
        Do("wait 1.2", "key RightArrow", "wait 2");
        GameObject smashed = ObstacleGenerator2.Instance.generatedObjects.First(o => o.name.StartsWith("LowerDestructionBlock"));
        Assert.False(smashed.transform.GetChild(0).gameObject.activeSelf);

        Pool pool = PoolKit.GetPool("LevelItemsPool");
        pool.Despawn(smashed);
        pool.SpawnGO("LowerDestructionBlock", Vector3.zero, Quaternion.identity, null);
        Assert.True(smashed.transform.GetChild(0).gameObject.activeSelf);
    }

    [Fact]
    public void ABulletDespawnsAfterItsLife() {
        // One shot during Level1's intro, with nothing ahead: it flies 80 a second for 1 s.
        Play(1, 1.5f);
        Do("padhold Action1", "wait 0.1", "padrelease Action1");
        GameObject bullet = Live("PlayerBullet").Single();
        float z = bullet.transform.position.z;
        Do("wait 0.8");
        Assert.True(bullet.activeSelf);
        Assert.InRange(bullet.transform.position.z - z, 60, 68);
        Do("wait 0.3");
        Assert.False(bullet.activeSelf);
        Assert.NotEmpty(Live("BulletHitParticles"));
    }

    [Fact]
    public void FollowersKeepTheCraftsZ() {
        Play(3);
        Transform craft = Craft.transform, rig = GameObject.Find("CameraRoot").transform;
        Assert.Equal(craft.position.z, rig.position.z);
        Assert.Equal(Vector3.zero, new Vector3(rig.position.x, rig.position.y, 0));

        // A boss keeps its distance ahead.
        EndSections(2);
        Do("wait 0.5");
        Assert.Equal(craft.position.z + 50, Live("TriLevelBoss(Clone)").Single().transform.position.z, 3);
    }
}
