/*
 * Moves a pooled projectile forward along its local z axis and returns it to the projectile pool
 * when its lifespan runs out, spawning hit particles where it stops. Because instances are reused,
 * OnEnable restarts the lifetime and OnDisable clears the trail.
 */
using UnityEngine;
using HellTap.PoolKit;

public class BulletController : MonoBehaviour
{


    private TrailRenderer trailRenderer;
    private Collider collider;

    public float bulletSpeed = 1;

    public float bulletLifeSpan = 0.5f;
    private float bulletLifeTime = 0.5f;
    private Pool particlePool;
    private Pool projectilePool;

    // Start is called before the first frame update
    void Start()
    {
        particlePool = PoolKit.GetPool("ParticlePool");
        projectilePool = PoolKit.GetPool("ProjectilePool");
        collider = GetComponent<BoxCollider>();
    }


    // Update is called once per frame
    void Update()
    {
        bulletLifeTime -= Time.deltaTime;

        if (bulletLifeTime <= 0)
        {
            particlePool.Spawn("BulletHitParticles", this.transform.position, Quaternion.identity);
            projectilePool.Despawn(this.gameObject);
        }

    }

    void OnCollisionEnter(Collision coll)
    {


    }

    void FixedUpdate()
    {
        // In FixedUpdate, Time.deltaTime is the fixed step, so the bullet covers 10 × bulletSpeed
        // units per second; with the defaults that is 5 units over its 0.5 s life.
        transform.Translate(new Vector3(0, 0, (10 * Time.deltaTime) * bulletSpeed));
    }

    void OnEnable()
    {
        if (trailRenderer == null)
        {
            trailRenderer = GetComponent<TrailRenderer>();
        }

        bulletLifeTime = bulletLifeSpan;

    }

    void OnDisable()
    {
        trailRenderer.Clear();
    }
}
