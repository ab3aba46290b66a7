using UnityEngine;

/// <summary>
/// Animation event target that plays the touch particles.
/// </summary>
public class SwipeTutorialAnimationManager : MonoBehaviour
{
    public ParticleSystem touchParticles;
    // Start is called before the first frame update
    void Start()
    {

    }


    public void FireTouchParticles()
    {
        touchParticles.Play();
    }
}
