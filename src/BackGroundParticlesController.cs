/*
 * Exposes one background particle system through a static Instance set in Awake, so other scripts
 * can start it with a single call.
 */
using UnityEngine;

public class BackGroundParticlesController : MonoBehaviour
{
    public static BackGroundParticlesController Instance;
    public ParticleSystem backgroundParticles;

    void Awake()
    {
        Instance = this;
    }

    public void PlayBackGroundParticles()
    {
        backgroundParticles.Play();
    }

    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
    }
}
