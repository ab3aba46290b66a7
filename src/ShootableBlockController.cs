using com.ootii.Messages;
using DG.Tweening;
using HellTap.PoolKit;
using TMPro;
using UnityEngine;

public class ShootableBlockController : MonoBehaviour
{
    public Color originalColor;
    /// <summary>
    /// Life starts at 1 and the block breaks only when it drops below 0, so the second hit destroys
    /// it.
    /// </summary>
    private int blockLife = 1;
    private Pool particlePool;
    private Material objectMaterial;
    private Collider parentCollider;
    private Vector3 originalPosition;

    // Start is called before the first frame update
    void Start()
    {
        //Setup variables
        originalPosition = transform.localPosition;
        particlePool = PoolKit.GetPool("ParticlePool");
        objectMaterial = GetComponent<MeshRenderer>().material;
        // Expects the block to sit two levels below the object holding the wall collider;
        // disabling that collider opens the whole wall.
        parentCollider = transform.parent.parent.GetComponent<Collider>();
    }

    //If the player shoots the block, reduce its life
    public void DealDamange()
    {
        blockLife -= 1;

        //Stop previous sequences

        DOTween.Kill(transform);
        DOTween.Kill(objectMaterial);

        //Perform small animation
        transform.localPosition = new Vector3(
            originalPosition.x,
            originalPosition.y,
            originalPosition.z + 1
        );
        transform.DOLocalMove(originalPosition, 0.3f);

        objectMaterial.color = Color.white;
        objectMaterial.DOColor(originalColor, 0.3f);

        //If block dies, perform destruction animatations
        if (blockLife < 0)
        {
            // Spawn particles 
            particlePool.Spawn(
                "DestructibleObstacleParticles",
                transform.position,
                Quaternion.identity
            );

            //Play audio
            AudioPlayer.Instance.playWallDestructionSound();

            //Destroy colider
            parentCollider.enabled = false;

            //Shake Camera on breakage and perform small vibration
            Camera.main.DOShakePosition(0.2f, 0.3f, 40);
            Camera.main.DOShakeRotation(0.2f, 0.3f, 40);

            HapticFeedbackController.Instance.performLightVibration();

            //Hide the destroyed block
            gameObject.SetActive(false);
        }
    }
}
