/*
 * Fires bullets from two alternating muzzle points while a long press is held, one shot per
 * gunShotTime seconds. Dispatcher messages start and stop firing and toggle two flags that gate
 * starting; clearing either flag also stops a burst already running. Listeners are added on enable
 * and removed on disable, so the object only reacts while active.
 */
using com.ootii.Messages;
using HellTap.PoolKit;
using UnityEngine;

public class PlayerGunController : MonoBehaviour
{
    private float gunShotTime = 0.08f;
    /// <summary>
    /// Counts down between shots; it starts at the full interval, so the first shot after a press
    /// waits about 0.08 s, and it is not reset when firing stops.
    /// </summary>
    private float gunShotTimer = 0.08f;

    private bool controlsEnabled = true;
    private bool gunsEnabled = true;

    public Transform gunPosition1;
    public Transform gunPosition2;

    /// <summary>
    /// Either 1 or 2; flipped after each shot so the muzzles alternate.
    /// </summary>
    private int gunUsed = 1;

    public bool shooting;
    private Pool projectilePool;

    // Start is called before the first frame update
    void Start()
    {
        projectilePool = PoolKit.GetPool("ProjectilePool");
    }

    // Update is called once per frame
    void Update()
    {
        //If currently shooting, check timers
        if (shooting)
        {
            // The timer is only decremented on frames that do not fire, so each gap is at least
            // 0.08 s plus one frame.
            if (gunShotTimer <= 0)
            {
                //Spawn Projectile From alternating guns
                AudioPlayer.Instance.playShootingSound();

                if (gunUsed == 1)
                {
                    projectilePool.Spawn(
                        "PlayerBullet",
                        gunPosition1.position,
                        Quaternion.identity
                    );
                    gunUsed = 2;
                }
                else
                {
                    projectilePool.Spawn(
                        "PlayerBullet",
                        gunPosition2.position,
                        Quaternion.identity
                    );
                    gunUsed = 1;
                }

                gunShotTimer = gunShotTime;
            }
            else
            {
                gunShotTimer -= Time.deltaTime;
            }
        }
    }

    private void OnEnable()
    {
        MessageDispatcher.AddListener("LongPressed", inititateGunShot);
        MessageDispatcher.AddListener("Let Go", stopGunShot);

        MessageDispatcher.AddListener("Disable Guns", DisableGuns, true);
        MessageDispatcher.AddListener("Enable Guns", EnableGuns, true);
        MessageDispatcher.AddListener("Disable Controls", DisableControls, true);
        MessageDispatcher.AddListener("Enable Controls", EnableControls, true);
    }

    protected virtual void OnDisable()
    {
        // Clean up the event listeners
        MessageDispatcher.RemoveListener("LongPressed", inititateGunShot);
        MessageDispatcher.RemoveListener("Let Go", stopGunShot);

        MessageDispatcher.RemoveListener("Disable Guns", DisableGuns);
        MessageDispatcher.RemoveListener("Enable Guns", EnableGuns);
        MessageDispatcher.RemoveListener("Disable Controls", DisableControls);
        MessageDispatcher.RemoveListener("Enable Controls", EnableControls);
    }

    private void DisableGuns(IMessage message)
    {
        gunsEnabled = false;

        shooting = false;
    }

    private void EnableGuns(IMessage message)
    {
        // Takes effect at once, unlike the player's enable handlers, which wait one second.
        gunsEnabled = true;
    }

    private void DisableControls(IMessage message)
    {
        controlsEnabled = false;

        shooting = false;
    }

    private void EnableControls(IMessage message)
    {
        controlsEnabled = true;
    }

    void inititateGunShot(IMessage rMessage)
    {
        if (!controlsEnabled)
        {
            return;
        }
        // A press while guns are off is ignored, while releasing always stops firing.
        if (gunsEnabled)
        {
            shooting = true;
        }
    }

    void stopGunShot(IMessage rMessage)
    {
        shooting = false;
    }
}
