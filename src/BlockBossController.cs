/*
 * Runs a boss fight in three phases. On enable, a tween sequence flies the boss in and shows off
 * the gun. During engagement the gun keeps moving to a random height and angle and fires a pooled
 * projectile named after that pair. Collisions drain health until the boss is destroyed. The
 * engaging flag is the shared switch: BeginEngagement sets it when the intro ends, and a
 * PlayerKilled message or death clears it, which stops gun switching and makes a pending shot
 * return early.
 */
using UnityEngine;
using DG.Tweening;
using HellTap.PoolKit;
using com.ootii.Messages;

public class BlockBossController : MonoBehaviour
{
    public GameObject gun;
    public ParticleSystem[] shootParticleSystems;
    public float gunChangeInterval = 3;
    /// <summary>
    /// Counts down to the next gun switch; BeginEngagement zeroes it so the first switch comes on
    /// the first engaged frame.
    /// </summary>
    private float gunChangeTime = 3;
    /// <summary>
    /// Heights and angles are drawn from these arrays, and fireProjectile maps each exact value to
    /// a letter, so any new entry needs a matching branch there.
    /// </summary>
    private float[] gunPositions = { 2.5f, 6.5f, 10.5f };
    private int[] gunRotations = { 0, 90 };
    private Pool particlePool, levelItemsPool;
    private bool engaging = false;
    private float gunPosition;
    private int rotation;
    private float health = 100f;
    public UnityEngine.UI.Image[] healthBars;
    private bool hit;
    private float hitAnimationCountDown = 0.4f;
    public Color healthHitColor;
    public Color originalColor;
    private Material hitMaterial;
    public Vector3 initialPosition;

    void Start ()
    {
        particlePool = PoolKit.GetPool("ParticlePool");
        levelItemsPool = PoolKit.GetPool("LevelItemsPool");
        hitMaterial = GetComponent<Renderer>().material;
        originalColor = hitMaterial.color;
    }

    void OnEnable()
    {
        // init vars
        gunChangeTime = gunChangeInterval;

        IntroduceBoss();

        // Removed again in OnDisable, so a disabled boss ignores PlayerKilled.
        MessageDispatcher.AddListener("PlayerKilled", EndEngagement);
    }

    void OnDisable()
    {
        MessageDispatcher.RemoveListener("PlayerKilled", EndEngagement);
    }

    void Update()
    {
        if (engaging)
        {
            gunChangeTime -= Time.deltaTime;

            if (gunChangeTime <= 0)
            {
                SwitchGunPosition();
                gunChangeTime = gunChangeInterval;
            }
        }

        if (hit)
        {
            hitAnimationCountDown -= Time.deltaTime;
            // The lerp factor rises from 0 to 1 as the countdown runs from 0.4 to 0, and is 0.25
            // with 0.3 left, easing the boss back to initialPosition and its base colour.
            transform.localPosition = Vector3.Lerp(transform.localPosition, initialPosition, (0.4f - hitAnimationCountDown) / 0.4f);
            hitMaterial.color = Color.Lerp(hitMaterial.color, originalColor, (0.4f - hitAnimationCountDown) / 0.4f);
            if (hitAnimationCountDown <= 0)
            {
                hit = false;
                hitAnimationCountDown = 0.4f;
            }
        }
    }

    /// <summary>
    /// set new gun position each n seconds 
    /// </summary>
    void SwitchGunPosition()
    {
        // switch position
        gunPosition = gunPositions[UnityEngine.Random.Range(0, gunPositions.Length)];

        // change rotation
        rotation = gunRotations[UnityEngine.Random.Range(0, gunRotations.Length)];

        // change position
        gun.transform.DOLocalMoveY(gunPosition, 1).SetEase(Ease.OutBack).OnComplete(fireProjectile);

        // change rotation
        gun.transform.DOLocalRotate(new Vector3(0, 0, rotation), 0.5f).SetEase(Ease.OutBack);
    }

    void fireProjectile()
    {
        // The shot fires when the 1 s move tween ends, so engagement may have ended in the
        // meantime.
        if (!engaging)
        {
            return;
        }

        string bulletName = "Projectile";

        // Exact float comparison works because gunPosition is copied from the same literals;
        // height 6.5 with rotation 90 gives "ProjectileMV".
        if (gunPosition == 2.5f)
        {
            bulletName += "L";
        }
        else if (gunPosition == 6.5f)
        {
            bulletName += "M";
        }
        else if (gunPosition == 10.5f)
        {
            bulletName += "U";
        }

        if (rotation == 0)
        {
            bulletName += "H";
        }
        else if (rotation == 90)
        {
            bulletName += "V";
        }

        // Indexes 0 and 1 directly, so at least two particle systems must be assigned.
        shootParticleSystems[0].Play();
        shootParticleSystems[1].Play();

        levelItemsPool.Spawn(bulletName, transform.position, Quaternion.identity, null);

        AudioPlayer.Instance.playDisruptorGunSound();
        MessageDispatcher.SendMessage("ShotShake", 0);
    }

    void OnCollisionEnter(Collision col)
    {
        if (engaging)
        {
            // Pushes the boss 0.4 units along world z; Update lerps it back.
            transform.Translate(new Vector3(0, 0, 0.4f), Space.World);
            hit = true;
            hitAnimationCountDown = 0.4f;
            hitMaterial.color = healthHitColor;
            // At 0.7 per hit, full health of 100 lasts 143 hits.
            health -= .7f;
            UpdateHealthBars();

            if (health <= 0)
            {
                engaging = false;
                MessageDispatcher.SendMessage("BossKilled", 0);
                particlePool.Spawn("TowerDestructionParticles", transform.position, Quaternion.identity, null);
                AudioPlayer.Instance.playEnemyDeathSound();
                Destroy(transform.parent.gameObject);

                MessageDispatcher.SendMessage("End Section", 0);
            }
        }
    }

    void IntroduceBoss()
    {
        AudioPlayer.Instance.playBossIntro();
        // Starts at local (0, 40, 20) and falls to zero over 3 s while the gun spins in 0.5 s
        // steps; the appended gun moves then run from 3 s to 5.5 s, after which engagement begins.
        transform.localPosition = new Vector3(0, 40, 20);
        Sequence seq = DOTween.Sequence();
        seq.Append(transform.DOLocalMove(Vector3.zero, 3).SetEase(Ease.OutCubic));
        seq.Insert(0, gun.transform.DOLocalRotate(new Vector3(0, 0, 0), 0.5f));
        seq.Insert(0.5f, gun.transform.DOLocalRotate(new Vector3(0, 0, 90), 0.5f));
        seq.Insert(1.0f, gun.transform.DOLocalRotate(new Vector3(0, 0, 180), 0.5f));
        seq.Insert(1.5f, gun.transform.DOLocalRotate(new Vector3(0, 0, 270), 0.5f));
        seq.Insert(2.0f, gun.transform.DOLocalRotate(new Vector3(0, 0, 360), 0.5f));
        seq.Insert(2.5f, gun.transform.DOLocalRotate(new Vector3(0, 0, 90), 0.5f));
        seq.Append(gun.transform.DOLocalMoveY(2.5f, 0.5f).SetEase(Ease.OutBack));
        seq.Append(gun.transform.DOLocalRotate(new Vector3(0, 0, 90), 0.5f).SetEase(Ease.OutBack));
        seq.Append(gun.transform.DOLocalMoveY(10.5f, 0.5f).SetEase(Ease.OutBack));
        seq.Append(gun.transform.DOLocalRotate(new Vector3(0, 0, 0), 0.5f).SetEase(Ease.OutBack));
        seq.Append(gun.transform.DOLocalMoveY(6.5f, 0.5f).SetEase(Ease.OutBack));
        seq.OnComplete(() => { BeginEngagement(); });

    }

    void BeginEngagement()
    {
        // Zero makes Update switch the gun on the next frame; initialPosition is taken here, after
        // the intro has placed the boss.
        gunChangeTime = 0;
        initialPosition = transform.localPosition;
        engaging = true;
    }

    void EndEngagement(IMessage message)
    {
        engaging = false;
    }

    void UpdateHealthBars()
    {
        // Health is out of 100, so 50 fills both bars to 0.5.
        healthBars[0].fillAmount = (health / 100) * 1f;
        healthBars[1].fillAmount = (health / 100) * 1f;
    }
}
