/*
 * Resolves each collision of the player's collider by the other object's tag. Gates must be passed
 * at the right height and rotation, and obstacles end the run unless the player is boosting
 * through breakable ones. Gems and triggers send messages through MessageDispatcher and return to
 * the level pool. Gate and ShootableObstacle failures go through a shared ending that logs a
 * Firebase level-failed event, vibrates, spawns particles and calls destoryPlayer; the other fatal
 * tags call destoryPlayer directly with no analytics. The PlayerController on the parent supplies
 * the elevations and boosting state, and a message can switch the collider off.
 */
using UnityEngine;
using HellTap.PoolKit;
using DG.Tweening;
using com.ootii.Messages;
using Firebase.Analytics;

public class PlayerCollisionController : MonoBehaviour
{
    /// <summary>
    /// This is taken from the parent object in Start, so this collider must sit under the object
    /// that holds PlayerController.
    /// </summary>
    PlayerController playerController;
    /// <summary>
    /// When true, the shared failure path skips despawning the struck object, but particles and
    /// player destruction still happen.
    /// </summary>
    public bool test;
    Pool levelItemsPool;
    Pool particlePool;
    
    // Start is called before the first frame update
    void Start()
    {
        levelItemsPool = PoolKit.GetPool("LevelItemsPool");
        particlePool = PoolKit.GetPool("ParticlePool");
        playerController = this.transform.parent.gameObject.GetComponent<PlayerController>();
    }

    /// <summary>
    /// The listener is added on enable and removed on disable as a pair, so a disabled player never
    /// reacts to the message and re-enabling does not register it twice.
    /// </summary>
    void OnEnable() {
        MessageDispatcher.AddListener("Disable Player Collider", DisableCollider);
    }

    void OnDisable() {
        MessageDispatcher.RemoveListener("Disable Player Collider", DisableCollider);
    }

    /// <summary>
    /// Turns off the first Collider on this object, so no further OnCollisionEnter calls arrive
    /// until something enables it again.
    /// </summary>
    void DisableCollider(IMessage message) {
        this.GetComponent<Collider>().enabled = false;
    }

    void OnCollisionEnter(Collision col)
    {
        bool gameFailed = false;
        switch (col.gameObject.tag) {
            // A gate passes only if y lies strictly within 1 of the matching elevation (index 0
            // for L, 1 for M, 2 for U) and the local z rotation fits the gate. H gates need z in
            // [0, 10) or [350, 360]; localEulerAngles returns 0 to 360, so the -10 bound never
            // matters. V gates need z in [260, 290). For example, with elevations[1] = 6, y = 6.4
            // and z = 275 the player passes MV but fails MH.
            case "LH":
                if (
                    this.transform.position.y > playerController.elevations[0] - 1
                    && this.transform.position.y < playerController.elevations[0] + 1
                ) 
                {
                    if (
                        (this.transform.localEulerAngles.z >= -10 && this.transform.localEulerAngles.z < 10) 
                    ||  (this.transform.localEulerAngles.z >= 350 && this.transform.localEulerAngles.z <= 360)
                    )
                    {
                        // Each passed gate sends PassedBlock with no data, and the gate object is
                        // left as it is.
                        MessageDispatcher.SendMessage("PassedBlock", 0);
                        // Do nothing
                    }
                    else {
                        gameFailed = true;
                    }
                }
                else {
                    gameFailed = true;
                }
                break;
            case "LV":
                if (
                    this.transform.position.y > playerController.elevations[0] - 1
                    && this.transform.position.y < playerController.elevations[0] + 1
                ) 
                {
                    if (
                        this.transform.localEulerAngles.z >= 260
                        && this.transform.localEulerAngles.z < 290
                    )
                    {
                        MessageDispatcher.SendMessage("PassedBlock", 0);
                        // Do nothing
                    }
                    else {
                        gameFailed = true;
                    }
                }
                else {
                    gameFailed = true;
                }
                break;
            case "MH":
                if (
                    this.transform.position.y > playerController.elevations[1] - 1
                    && this.transform.position.y < playerController.elevations[1] + 1
                ) 
                {
                    if (
                        (this.transform.localEulerAngles.z >= -10 && this.transform.localEulerAngles.z < 10) 
                    ||  (this.transform.localEulerAngles.z >= 350 && this.transform.localEulerAngles.z <= 360)
                    )
                    {
                        MessageDispatcher.SendMessage("PassedBlock", 0);
                        // Do nothing
                    }
                    else {
                        gameFailed = true;
                    }
                }
                else {
                    gameFailed = true;
                }
                break;
            case "MV":
                if (
                    this.transform.position.y > playerController.elevations[1] - 1
                    && this.transform.position.y < playerController.elevations[1] + 1
                ) 
                {
                    if (
                        this.transform.localEulerAngles.z >= 260
                        && this.transform.localEulerAngles.z < 290
                    )
                    {
                        MessageDispatcher.SendMessage("PassedBlock", 0);
                        // Do nothing
                    }
                    else {
                        gameFailed = true;
                    }
                }
                else {
                    gameFailed = true;
                }
                break;
            case "UH":
                if (
                    this.transform.position.y > playerController.elevations[2] - 1
                    && this.transform.position.y < playerController.elevations[2] + 1
                ) 
                {
                    if (
                        (this.transform.localEulerAngles.z >= -10 && this.transform.localEulerAngles.z < 10) 
                    ||  (this.transform.localEulerAngles.z >= 350 && this.transform.localEulerAngles.z <= 360)
                    )
                    {
                        MessageDispatcher.SendMessage("PassedBlock", 0);
                        // Do nothing
                    }
                    else {
                        gameFailed = true;
                    }
                }
                else {
                    gameFailed = true;
                }
                break;
            case "UV":
                if (
                    this.transform.position.y > playerController.elevations[2] - 1
                    && this.transform.position.y < playerController.elevations[2] + 1
                ) 
                {
                    if (
                        this.transform.localEulerAngles.z >= 260
                        && this.transform.localEulerAngles.z < 290
                    )
                    {
                        MessageDispatcher.SendMessage("PassedBlock", 0);
                        // Do nothing
                    }
                    else {
                        gameFailed = true;
                    }
                }
                else {
                    gameFailed = true;
                }
                break;
            // These fatal tags skip the gameFailed path, so they produce no analytics event,
            // medium vibration or tower particles.
            case "Bullet":
                playerController.destoryPlayer();
                break;
            case "Obstacle":
                // Obstacle objects go back to the level pool, while IndestructibleObstacle objects
                // are only deactivated.
                levelItemsPool.Despawn(col.gameObject);
                playerController.destoryPlayer();
                break;
            case "IndestructibleObstacle":
                col.gameObject.SetActive(false);
                playerController.destoryPlayer();
                break;
            // Breakable walls are deactivated and burst into particles whether or not the player
            // survives. If boosting, the hit becomes a sound, camera shake and a light vibration;
            // otherwise the player is destroyed.
            case "DestructibleObstacle":
                col.gameObject.SetActive(false);
                particlePool.Spawn("DestructibleObstacleParticles", col.gameObject.transform.position, Quaternion.identity);
                if (playerController.boosting) {
                    AudioPlayer.Instance.playWallDestructionSound();
                    Camera.main.DOShakePosition(0.2f, 0.3f, 40, 90.0f, true);
                    Camera.main.DOShakeRotation(0.2f, 0.3f, 40, 90.0f, true);
                    HapticFeedbackController.Instance.performLightVibration();
                }
                else {
                    playerController.destoryPlayer();
                }
                break;
            // Eggs behave like breakable walls, but a boosted hit also counts as a collected
            // fragment.
            case "Egg":
                col.gameObject.SetActive(false);
                particlePool.Spawn("EggDestructionParticles", col.gameObject.transform.position, Quaternion.identity);
                if (playerController.boosting) {
                    MessageDispatcher.SendMessage("Fragment Collected", 0);
                    AudioPlayer.Instance.playSplatSound();
                    Camera.main.DOShakePosition(0.2f, 0.3f, 40, 90.0f, true);
                    Camera.main.DOShakeRotation(0.2f, 0.3f, 40, 90.0f, true);
                    HapticFeedbackController.Instance.performLightVibration();
                }
                else {
                    playerController.destoryPlayer();
                }
                break;
            // The player only fails here, because block damage is dealt only by bullets, not by
            // the player's body.
            case "ShootableObstacle":
                gameFailed = true;
                break;
            case "Grinder":
                playerController.destoryPlayer();
                break;
            // A gem counts as a fragment, and its particles spawn at its position before it
            // returns to the pool.
            case "GreenGem":
                particlePool.Spawn("PickUpGreenGemParticleEffect", col.gameObject.transform.position, Quaternion.identity);
                levelItemsPool.Despawn(col.gameObject);
                MessageDispatcher.SendMessage("Fragment Collected", 0);
                AudioPlayer.Instance.playGreenGemCollectionSound();
                break;
            case "SectionEndTrigger":
                MessageDispatcher.SendMessage("End Section", 0);
                levelItemsPool.Despawn(col.gameObject);
                break;
            case "SectionStartTrigger":
                MessageDispatcher.SendMessage("Start Timer", 0);
                levelItemsPool.Despawn(col.gameObject);
                // The sound plays only if the trigger's first child is active, so the trigger
                // needs at least one child or GetChild throws.
                if (col.transform.GetChild(0).gameObject.activeSelf) {
                    AudioPlayer.Instance.playStartSectionSound();
                }
                break;
            case "TimerEndTrigger":
                // The countdown is paused and the section closed, in that order, before the
                // trigger returns to the pool.
                MessageDispatcher.SendMessage("Pause Count Down", 0);
                MessageDispatcher.SendMessage("End Section", 0);
                AudioPlayer.Instance.playStartSectionSound();
                levelItemsPool.Despawn(col.gameObject);
                break;
            case "TimerStartTrigger":
                MessageDispatcher.SendMessage("Start Count Down", 0);
                AudioPlayer.Instance.playStartSectionSound();
                levelItemsPool.Despawn(col.gameObject);
                break;
        }
        if (gameFailed) {
            // Obstacle data reports z relative to the level start. With obstacle z = 250 and
            // currentInitialPlayerPosition.z = 10, the vector is (0, y, 200) after the 40 offset.
            FirebaseAnalytics.LogEvent(
                OutRushConstants.EVENT_LEVEL_FAILED,
                // Passed Parameters
                new Parameter[] {
                    new Parameter(FirebaseAnalytics.ParameterLevelName, GameManager.Instance.currentLevel.levelName),
                    new Parameter(OutRushConstants.PARAMETER_OBSTACLE_NAME, col.gameObject.name),
                    new Parameter(OutRushConstants.PARAMETER_OBSTACLE_POSITION, col.transform.position.ToString()),
                    new Parameter(OutRushConstants.PARAMETER_OBSTACLE_DATA, col.gameObject.name + " at Section " + GameManager.Instance.currentSection + " at " + new Vector3(
                        0,
                        col.transform.position.y,
                        col.transform.position.z - GameManager.Instance.currentInitialPlayerPosition.z - 40
                    ).ToString())
                }
            );
            HapticFeedbackController.Instance.performMediumVibration();
            if (!test) {
                levelItemsPool.Despawn(col.gameObject);
            }
            // Particles are placed at the struck object's position, which is read after it may
            // have gone back to the pool.
            particlePool.Spawn("TowerDestructionParticles", col.gameObject.transform.position, Quaternion.identity);
            // The player is destroyed last, after logging and effects.
            playerController.destoryPlayer();
        }
    }
}
