/*
 * Shakes the camera rig through an EZCameraShake shaker. Start begins a continuous shake from the
 * inspector values. One-off shakes are added when player death, boss death, boost or shot messages
 * arrive through the message dispatcher. Instance is assigned in Start.
 */
using UnityEngine;
using com.ootii.Geometry;
using com.ootii.Messages;

public class CameraRootController : MonoBehaviour
{
    public static CameraRootController Instance;


    public float shakeMagnitude, shakeRoughness, fadeInTime;

    public EZCameraShake.CameraShaker shakerInstance;

    void OnEnable()
    {
        // Listeners are added on every enable and removed on every disable.
        MessageDispatcher.AddListener("PlayerKilled", startExplosiveShake);
        MessageDispatcher.AddListener("ShotShake", startShotShake);
        MessageDispatcher.AddListener("BossKilled", startExplosiveShake);
        MessageDispatcher.AddListener("BoostedAway", startExplosiveShake);
    }

    void OnDisable()
    {
        MessageDispatcher.RemoveListener("PlayerKilled", startExplosiveShake);
        MessageDispatcher.RemoveListener("ShotShake", startShotShake);
        MessageDispatcher.RemoveListener("BossKilled", startExplosiveShake);
        MessageDispatcher.RemoveListener("BoostedAway", startExplosiveShake);
    }
    // Start is called before the first frame update
    void Start()
    {
        Instance = this;
        shakerInstance.StartShake(shakeMagnitude, shakeRoughness, fadeInTime);
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void startExplosiveShake(IMessage rMessage)
    {
        // Arguments are magnitude, roughness, and fade-in and fade-out seconds; shot shakes use 8
        // instead of 15 with the same timing.
        shakerInstance.ShakeOnce(15f, 1f, 0.1f, 3f);
    }

    public void startShotShake(IMessage rMessage)
    {
        shakerInstance.ShakeOnce(8f, 1f, 0.1f, 3f);
    }
}
