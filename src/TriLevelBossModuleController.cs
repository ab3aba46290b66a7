using DG.Tweening;
using HellTap.PoolKit;
using UnityEngine;
using UnityEngine.UI;
using com.ootii.Messages;

/// <summary>
/// Alternates between engaged, where it can fire and hits drain charge, and recharging, where it
/// refills to 100 and then engages again.
/// </summary>
public class TriLevelBossModuleController : MonoBehaviour {
    private bool engaging = true;
    private bool recharging = false;
    private float charge = 100;
    public ParticleSystem fireParticles;
    public Transform turretTransform;
    public Image[] chargeStates;
    private float hitAnimationCountDown = 0.4f;
    public Vector3 initialPosition;
    public Color shieldHitColor;
    public Color healthHitColor;
    public Color orginalColor;
    public GameObject hitMaterialObject;
    private Material hitMaterial;
    private bool hit;
    private Pool projectilePool;
    void Start () {
        projectilePool = PoolKit.GetPool("ProjectilePool");
        UpdateFillAmount();
        // Provisional; BeginAttack resets it once the intro has placed the module.
        initialPosition = transform.localPosition;
        hitMaterial = hitMaterialObject.GetComponent<Renderer>().material;
    }

    public void SetInitialCanonPosition()
    {
        initialPosition = transform.localPosition;
    }
	
	void Update () {

        // == TEST CASES ==
#if UNITY_EDITOR
        if (Input.GetKeyDown(KeyCode.A)) { FireCanon(); }
        if (Input.GetKeyDown(KeyCode.S)) { SetStateToRecharge(); }
#endif


        if (recharging)
        {
            // Checked before adding, so charge can end slightly above 100.
            if (charge >= 100)
            {
                recharging = false;
                SetStateToEngaged();
            }
            else
            {
                // At 10 per second, a refill from 0 to 100 takes 10 s.
                charge += Time.deltaTime * 10; // est. 10 sec from 0-100
                UpdateFillAmount();
            }
        }

        // rotate back and forth when recharging
        if (recharging)
        {
            // A factor of 0.05 per frame makes the turn speed depend on frame rate.
            transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.Euler(new Vector3(0, 90, 0)), 0.05f);
        }
        else
        {
            transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.Euler(new Vector3(0, 0, 0)), 0.05f);
        }

        // animated hit back
        if (hit)
        {
            hitAnimationCountDown -= Time.deltaTime;
            transform.localPosition = Vector3.Lerp(transform.localPosition, initialPosition, (0.4f - hitAnimationCountDown) / 0.4f);
            hitMaterial.color = Color.Lerp(hitMaterial.color, orginalColor, (0.4f - hitAnimationCountDown) / 0.4f);
            if (hitAnimationCountDown <= 0)
            {
                hit = false;
                hitAnimationCountDown = 0.4f;
            }
        }
    }

    /// <summary>
    /// Every hit drains 3 charge, even while recharging, so about 34 hits empty a full module.
    /// </summary>
    void OnCollisionEnter(Collision col)
    {
        // animated hit
        transform.Translate(new Vector3(0, 0, 0.4f), Space.World);
        hit = true;
        hitAnimationCountDown = 0.4f;

        // bump up fill rate
        charge -= 3;
        UpdateFillAmount();

        // Reaching zero while already recharging calls SetStateToRecharge again and resends
        // ModuleDestroyed.
        if (charge <= 0)
        {
            SetStateToRecharge();
            // Set after the state change so the refill starts from exactly zero.
            charge = 0;
        }

        // Engaged modules flash the shield colour, recharging ones the health colour.
        if (engaging)
        {
            hitMaterial.color = shieldHitColor;
        }
        else if (recharging)
        {
            hitMaterial.color = healthHitColor;
        }
    }

    /// <summary>
    /// set charge to parsed value 
    /// </summary>
    public void SetCharge(float charge)
    {
        this.charge = charge;
    }

    /// <summary>
    /// fires particle & instantiates projectile prefab
    /// </summary>
    public void FireCanon()
    {
        if (engaging)
        {
            fireParticles.Play();
            AudioPlayer.Instance.playDisruptorGunSound();
            projectilePool.Spawn("TriLevelBossBullet",turretTransform.position, Quaternion.identity,null);
        }
    }

    /// <summary>
    /// set canon to engaging =  ready to fire
    /// </summary>
    private void SetStateToEngaged()
    {
        recharging = false;
        engaging = true;
    }

    /// <summary>
    /// set canon to recharging mode 
    /// </summary>
    private void SetStateToRecharge()
    {
        recharging = true;
        engaging = false;
        // The boss listens for this and checks whether all modules are recharging.
        MessageDispatcher.SendMessage("ModuleDestroyed", 0);
    }

    private void UpdateFillAmount()
    {
        // Charge is out of 100, so 40 charge fills both bars to 0.4.
        chargeStates[0].fillAmount = (charge / 100) * 1f;
        chargeStates[1].fillAmount = (charge / 100) * 1f;
    }

    public bool inChargeState()
    {
        return recharging;
    }
}
