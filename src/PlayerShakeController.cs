using UnityEngine;
using EZCameraShake;

public class PlayerShakeController : MonoBehaviour
{
    public float shakeMagnitude;
    public float shakeRoughness;
    public float fadeInTime;
    public CameraShaker shakerInstance;

    // Start is called before the first frame update
    void Start()
    {
        // A continuous background shake that lasts for the lifetime of the shaker.
        shakerInstance.StartShake(shakeMagnitude, shakeRoughness, fadeInTime);
    }

    // Update is called once per frame
    void Update() { }

    public void startExplosiveShake()
    {
        // A one-off burst: magnitude 3, roughness 2, fading in over 0.2s and out over 3s.
        shakerInstance.ShakeOnce(3f, 2f, 0.2f, 3f);
    }
}
