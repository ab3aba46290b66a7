/*
 * Returns a pooled particle effect to the particle pool once it has finished. OnEnable restarts
 * the system each time the object is reused, and Update checks every second frame whether any
 * particles remain.
 */
using UnityEngine;
using HellTap.PoolKit;

public class ParticleSystemAutoDestroy : MonoBehaviour
{



    private ParticleSystem particleSystem;
    Pool particlePool;

    // Use this for initialization
    void Start()
    {

        particlePool = PoolKit.GetPool("ParticlePool");
    }

    // Update is called once per frame
    void Update()
    {
        if (Time.frameCount % 2 == 0)
        {
            // IsAlive counts child systems too, so the object despawns only when the whole effect
            // is done; without a ParticleSystem it is never despawned here.
            if (particleSystem && !particleSystem.IsAlive())
            {
                this.particlePool.Despawn(this.transform.gameObject);
            }
        }

    }

    void OnEnable()
    {
        if (particleSystem == null)
        {
            particleSystem = this.GetComponent<ParticleSystem>();
        }

        if (particleSystem != null)
        {
            particleSystem.Play();
        }
    }

    void OnDisable()
    {
        if (particleSystem != null)
        {
            particleSystem = this.GetComponent<ParticleSystem>();
            particleSystem.Stop();
        }
    }
}
