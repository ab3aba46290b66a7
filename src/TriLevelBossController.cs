/*
 * Drives a boss built from modules. OnEnable starts an intro animation, and BeginAttack records
 * module positions, stops the Animator and starts firing. Update then fires one module per
 * interval; recharging modules are skipped in the order and lengthen the interval. Each
 * ModuleDestroyed message makes CheckForBossDeath test whether all modules are recharging at once,
 * and if so it destroys the boss and ends the section.
 */
using DG.Tweening;
using HellTap.PoolKit;
using UnityEngine;
using com.ootii.Messages;

public class TriLevelBossController : MonoBehaviour {
    public TriLevelBossModuleController[] TriLevelBossModules;
    private bool incrementalRotation = true;
    private float firingTimer = 1;
    private Pool particlePool;
    private Animator animator;
    public float initialFiringSpeed = 1;
    /// <summary>
    /// Seconds between shots, recomputed every frame from initialFiringSpeed by
    /// checkNumberOfModulesCharging.
    /// </summary>
    public float firingSpeed;    
    public bool firing = false;
    /// <summary>
    /// Index of the module that fired last; FireWeapons advances it before firing, so with several
    /// modules the first shot comes from module 1.
    /// </summary>
    private int currentGunIndex = 0;
    private bool defeated;
    void Start () {
        particlePool = PoolKit.GetPool("ParticlePool");
    }

    private void OnEnable()
    {
        // set vars to initial value
        firingSpeed = initialFiringSpeed;

        // set up event handler for death check
        MessageDispatcher.AddListener("ModuleDestroyed", CheckForBossDeath);

        animator = GetComponent<Animator>();
        animator.SetTrigger("IntroduceBoss");
    }

    private void OnDisable()
    {
        MessageDispatcher.RemoveListener("ModuleDestroyed", CheckForBossDeath);
    }

    void Update () {
        // Runs before the timer, so the interval reset below uses the current recharging count.
        checkNumberOfModulesCharging();

        // fire every firing time
        if (firing)
        {
            if (firingTimer <= 0)
            {
                FireWeapons();
                firingTimer = firingSpeed;
            }
            else
            {
                firingTimer -= Time.deltaTime;
            }
        }
    }

    void checkNumberOfModulesCharging()
    {
        // adapt speed
        int numberOfModulesCharging = 0;
        for (int i = 0; i < TriLevelBossModules.Length; i++)
        {
            if (TriLevelBossModules[i].inChargeState())
            {
                numberOfModulesCharging++;
            }
        }
        // With initialFiringSpeed 1, one or more recharging modules give a 1.5 s interval and none
        // give 1 s.
        if (numberOfModulesCharging >= 1 && numberOfModulesCharging < 2) { firingSpeed = initialFiringSpeed + (initialFiringSpeed / 2); }
        else if (numberOfModulesCharging > 1) { firingSpeed = initialFiringSpeed + (initialFiringSpeed / 2); }
        else { firingSpeed = initialFiringSpeed; }
    }

    public void BeginAttack()
    {
        for (int i = 0; i < TriLevelBossModules.Length; i++)
        {
            TriLevelBossModules[i].SetInitialCanonPosition();
        }
        
        // Disabled so the Animator no longer drives the transforms the intro animated.
        GetComponent<Animator>().enabled = false;
        firing = true;
    }

    /// <summary>
    /// fire modules one after another
    /// </summary>
    void FireWeapons()
    {
        // fire & send one shoot
        if (incrementalRotation)
        {
            // Cycles with wraparound; with three modules the order is 1, 2, 0, 1.
            if (currentGunIndex == TriLevelBossModules.Length - 1)
            {
                currentGunIndex = 0;
            }
            else
            {
                currentGunIndex += 1;
            }
        }
        else
        {
            if (currentGunIndex == 0)
            {
                currentGunIndex = TriLevelBossModules.Length - 1;
            }
            else
            {
                currentGunIndex -= 1;
            }
        }

        if (TriLevelBossModules[currentGunIndex].inChargeState())
        {
            // A recharging module does not fire, so the call repeats to advance to the next index.
            FireWeapons();
        }
        else
        {
            TriLevelBossModules[currentGunIndex].FireCanon();
        }
    }

    /// <summary>
    /// checks for death of boss and ends engagement if defeated
    /// </summary>
    void CheckForBossDeath(IMessage rMessage)
    {
        // Indexes 0 to 2 directly, so exactly three modules are expected. defeated blocks a repeat
        // before Destroy takes effect, and firing stops, as no module is left to fire.
        if (TriLevelBossModules[0].inChargeState() 
            && TriLevelBossModules[1].inChargeState() 
            && TriLevelBossModules[2].inChargeState()
            && !defeated)
        {
            MessageDispatcher.SendMessage("BossKilled", 0);
            defeated = true;
            firing = false;
            particlePool.Spawn("TowerDestructionParticles", transform.position, Quaternion.identity, null);
            AudioPlayer.Instance.playEnemyDeathSound();
            // Destroying the parent removes the whole hierarchy under it, this boss included.
            Destroy(transform.parent.gameObject);

            MessageDispatcher.SendMessage("End Section", 0);
        }        
    }
}
