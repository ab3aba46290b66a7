/*
 * A destructible boss part. Once the boss's intro calls SetInitialPosition, it takes hits: each
 * knocks it back, flashes a colour and costs 20 life, and Update eases it back. At zero life it
 * notifies its parent TargetBossController, plays effects and deactivates.
 */
using DG.Tweening;
using HellTap.PoolKit;
using UnityEngine;

public class TargetBossModuleController : MonoBehaviour
{
    public float moduleLife = 100;
    public Vector3 initialPosition;
    private bool hit;
    private float hitAnimationCountDown = 0.3f;
    private bool ready;
    public TargetBossController targetBoss;
    private Material hitMaterial;
    public Color healthHitColor;
    public Color orginalColor;
    private Pool particlePool;

    private void OnEnable()
    {
        ready = false;

        // The boss must be on this object's parent.
        targetBoss = transform.parent.GetComponent<TargetBossController>();

        particlePool = PoolKit.GetPool("ParticlePool");

        hitMaterial = GetComponent<Renderer>().material;
        orginalColor = hitMaterial.color;
    }

    public void SetInitialPosition()
    {
        initialPosition = transform.localPosition;
        ready = true;
    }

    void Update()
    {
        if (hit)
        {
            hitAnimationCountDown -= Time.deltaTime;
            // The position factor starts at 0, while the colour factor, measured over 0.4 s,
            // starts at 0.25 for the 0.3 s countdown.
            transform.localPosition = Vector3.Lerp(transform.localPosition, initialPosition, (0.3f - hitAnimationCountDown) / 0.3f);
            hitMaterial.color = Color.Lerp(hitMaterial.color, orginalColor, (0.4f - hitAnimationCountDown) / 0.4f);
            if (hitAnimationCountDown <= 0)
            {
                hit = false;
                hitAnimationCountDown = 0.3f;
            }
        }
    }

    private void OnCollisionEnter(Collision col)
    {
        if (ready)
        {
            transform.Translate(new Vector3(0f, 0f, 0.5f), Space.World);
            hit = true;
            hitAnimationCountDown = 0.3f;
            // From 100, five hits bring life to 0.
            moduleLife -= 20;
            hitMaterial.color = healthHitColor;

            if (moduleLife <= 0)
            {
                // Called while moduleLife is already at or below zero, so the boss's scan counts
                // this module as dead.
                targetBoss.OnModuleHit();
                particlePool.Spawn("DestructibleObstacleParticles", transform.position, Quaternion.identity, null);
                AudioPlayer.Instance.playWallDestructionSound();
                Camera.main.DOShakePosition(0.2f, 0.3f, 40, 90, true);
                gameObject.SetActive(false);
            }
        }
    }
}
