/*
 * Drives the player craft: it moves forward at speed every frame, glides between fixed heights,
 * tilts its facing toward its actual motion and turns two child layers about the z axis. Input
 * arrives as dispatcher messages from swipes and taps, or from arrow keys and Space that Update
 * re-sends under the same names. Each handler checks the enable flags, which other messages set,
 * before changing target elevation, rotation or speed. Boosting runs as coroutines that raise
 * speed, hold it, then lower it, sharing the boosting and boostCancelled flags. Scripted exits and
 * death block input, play effects and finally deactivate the object, which removes its listeners.
 */
using System.Collections;
using com.ootii.Messages;
using DG.Tweening;
using HellTap.PoolKit;
using UnityEngine;

public class PlayerController : MonoBehaviour
{
    // Variables ---------------------
    [HideInInspector]
    public static PlayerController Instance;

    /// <summary>
    /// Forward speed in units per second; move applies it every frame whatever the enable flags
    /// say, and the boost coroutines and exit sequences overwrite it.
    /// </summary>
    public float speed;

    private float boostSpeed = 10f;
    /// <summary>
    /// Seconds for a full elevation change; Transform clamps currentLerpTime to it and divides by
    /// it, so it must be above zero.
    /// </summary>
    public float lerpTime = 1.5f;

    /// <summary>
    /// True from the moment a boost starts until SlowBoostDown finishes; while set, boost ignores
    /// further swipes.
    /// </summary>
    public bool boosting;
    /// <summary>
    /// Raised by cancelBoost and cleared either by the Boost hold loop when it reacts or by
    /// SlowBoostDown at its end.
    /// </summary>
    private bool boostCancelled;

    public ParticleSystem boostParticles;

    /// <summary>
    /// These four flags gate only the input handlers; controls is checked first, then the flag for
    /// the specific kind of input.
    /// </summary>
    private bool controlsEnabled = true;
    private bool movementEnabled = true;
    private bool rotationEnabled = true;
    private bool boostingEnabled = true;

    /// <summary>
    /// Target angle in degrees about local z for childElement; taps toggle it between 0 and -90.
    /// </summary>
    public float rotation;

    /// <summary>
    /// Target angle about local z for virtualRotationLayer; each accepted tap lowers it by 90, and
    /// only the rotation and movement reset handlers set it back to 0.
    /// </summary>
    public float virtualRotation;

    /// <summary>
    /// Heights in world y, indexed by currentElevationIndex; it needs at least one entry because
    /// Transform reads it every frame.
    /// </summary>
    public float[] elevations;
    public int currentElevationIndex;

    public GameObject childElement;
    public GameObject virtualRotationLayer;

    /// <summary>
    /// Position at the end of the previous Rotate, used to derive velocity.
    /// </summary>
    private Vector3 previousPosition;

    /// <summary>
    /// Seconds since the elevation target last changed, capped at lerpTime; setting it to 0
    /// restarts the eased glide.
    /// </summary>
    private float currentLerpTime;
    /// <summary>
    /// Records which of the two rotation values the next tap switches to.
    /// </summary>
    private bool rotatedVertically;

    private Pool particlePool;

    /// <summary>
    /// World velocity in units per second, measured each frame in Rotate from the change in
    /// position.
    /// </summary>
    public Vector3 velocity;
    //---------------------------------

    private void Awake()
    {
        // Singleton instance
        Instance = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        //Initially disable controls for tutorial
        controlsEnabled = false;
        // Controls were cleared just above, so this only schedules them back on after one second,
        // and input is ignored until then.
        EnableControls(null);

        //Setup event listeners
        MessageDispatcher.AddListener("Swiped Up", moveObjectUp);
        MessageDispatcher.AddListener("Swiped Down", moveObjectDown);

        MessageDispatcher.AddListener("Swiped Right", boost);
        MessageDispatcher.AddListener("Swiped Left", cancelBoost);

        MessageDispatcher.AddListener("Tapped", rotateObject);

        MessageDispatcher.AddListener("Disable Movement", DisableMovement, true);
        MessageDispatcher.AddListener("Enable Movement", EnableMovement, true);

        MessageDispatcher.AddListener("Disable Rotation", DisableRotation, true);
        MessageDispatcher.AddListener("Enable Rotation", EnableRotation, true);

        MessageDispatcher.AddListener("Disable Boost", DisableBoost, true);
        MessageDispatcher.AddListener("Enable Boost", EnableBoost, true);

        MessageDispatcher.AddListener("Disable Controls", DisableControls, true);
        MessageDispatcher.AddListener("Enable Controls", EnableControls, true);

        // Time Up reaches destoryPlayer through the overload that accepts a message.
        MessageDispatcher.AddListener("Time Up", destoryPlayer);

        // Death particles are spawned from this pool, so it has to be available when Start runs.
        particlePool = PoolKit.GetPool("ParticlePool");

        //Setup Variables
        previousPosition = transform.position;

        virtualRotation = 0;
        rotation = 0;
        currentElevationIndex = 0;

        currentLerpTime = 0f;

        rotatedVertically = false;
    }

    //Function to play animations and particles for the destruction
    public void destoryPlayer()
    {
        // Sound, the PlayerKilled message and the particle spawn all happen while the object is
        // still active at its final position; deactivating it afterwards fires OnDisable, which
        // removes the listeners.
        AudioPlayer.Instance.playCrashSound();

        // Notify listeners of the player's death
        MessageDispatcher.SendMessage("PlayerKilled", 0);

        //Spawn in destruction particles
        particlePool.Spawn(
            "PlaneDestructionParticles",
            transform.position,
            Quaternion.identity
        );

        gameObject.SetActive(false);

        UIManager.Instance.showGameOverScreen(true);
    }

    /// <summary>
    /// Matches the dispatcher's handler signature so the Time Up message can trigger the public
    /// method; the message itself is ignored.
    /// </summary>
    private void destoryPlayer(IMessage message)
    {
        destoryPlayer();
    }

    /// <summary>
    /// Takes an int, so only whole speeds can be set this way.
    /// </summary>
    public void setSpeed(int Speed)
    {
        speed = Speed;
    }

    /// <summary>
    /// Removes the same fourteen listeners Start added; deactivation by destoryPlayer or the exit
    /// sequences also lands here.
    /// </summary>
    protected virtual void OnDisable()
    {
        // Clean up the event listeners
        MessageDispatcher.RemoveListener("Swiped Up", moveObjectUp);
        MessageDispatcher.RemoveListener("Swiped Down", moveObjectDown);

        MessageDispatcher.RemoveListener("Swiped Right", boost);
        MessageDispatcher.RemoveListener("Swiped Left", cancelBoost);

        MessageDispatcher.RemoveListener("Tapped", rotateObject);

        MessageDispatcher.RemoveListener("Disable Movement", DisableMovement);
        MessageDispatcher.RemoveListener("Enable Movement", EnableMovement);

        MessageDispatcher.RemoveListener("Disable Rotation", DisableRotation);
        MessageDispatcher.RemoveListener("Enable Rotation", EnableRotation);

        MessageDispatcher.RemoveListener("Disable Boost", DisableBoost);
        MessageDispatcher.RemoveListener("Enable Boost", EnableBoost);

        MessageDispatcher.RemoveListener("Disable Controls", DisableControls);
        MessageDispatcher.RemoveListener("Enable Controls", EnableControls);

        MessageDispatcher.RemoveListener("Time Up", destoryPlayer);
    }

    /// <summary>
    /// Resetting the index to 0 and restarting the glide makes Transform ease the player back to
    /// the first height while movement input is blocked.
    /// </summary>
    private void DisableMovement(IMessage message)
    {
        currentElevationIndex = 0;
        currentLerpTime = 0;

        movementEnabled = false;
    }

    private void EnableMovement(IMessage message)
    {
        // Invoke looks the method up by name after one second, so renaming EnableMovementDelayed
        // breaks this without a compile error; repeated enable messages each schedule their own
        // run.
        Invoke("EnableMovementDelayed", 1);
    }

    private void EnableMovementDelayed()
    {
        // Clears both rotation targets, the tap toggle and the glide timer so the player resumes
        // from an unrotated state.
        virtualRotation = 0;
        rotation = 0;
        currentLerpTime = 0;
        rotatedVertically = false;

        movementEnabled = true;
    }

    private void DisableRotation(IMessage message)
    {
        // Both targets go to 0, so the Slerp in Rotate turns the layers back upright while taps
        // are ignored.
        virtualRotation = 0;
        rotation = 0;
        currentLerpTime = 0;

        rotationEnabled = false;
        rotatedVertically = false;
    }

    private void EnableRotation(IMessage message)
    {
        Invoke("EnableRotationDelayed", 1);
    }

    private void EnableRotationDelayed()
    {
        virtualRotation = 0;
        rotation = 0;
        currentLerpTime = 0;

        rotationEnabled = true;
    }

    private void DisableBoost(IMessage message)
    {
        boostingEnabled = false;
    }

    private void EnableBoost(IMessage message)
    {
        Invoke("EnableBoostDelayed", 1);
    }

    private void EnableBoostDelayed()
    {
        boostingEnabled = true;
    }

    private void DisableControls(IMessage message)
    {
        // Takes effect immediately, whereas re-enabling waits one second.
        controlsEnabled = false;
    }

    private void EnableControls(IMessage message)
    {
        Invoke("EnableControlsDelayed", 1);
    }

    private void EnableControlsDelayed()
    {
        controlsEnabled = true;
    }

    // Update is called once per frame
    void Update()
    {
        // Rotate runs last so its velocity includes both this frame's forward move and its
        // elevation glide.
        move();
        Transform();
        Rotate();

        //Handle keyboard input
        if (Input.GetKeyDown(KeyCode.LeftArrow))
        {
            // Keys are re-sent as the swipe and tap messages, so keyboard play passes through the
            // same handlers and enable checks.
            MessageDispatcher.SendMessage("Swiped Left", 0);
        }

        if (Input.GetKeyDown(KeyCode.RightArrow))
        {
            MessageDispatcher.SendMessage("Swiped Right", 0);
        }

        if (Input.GetKeyDown(KeyCode.UpArrow))
        {
            MessageDispatcher.SendMessage("Swiped Up", 0);
        }

        if (Input.GetKeyDown(KeyCode.DownArrow))
        {
            MessageDispatcher.SendMessage("Swiped Down", 0);
        }

        if (Input.GetKeyDown(KeyCode.Space))
        {
            MessageDispatcher.SendMessage("Tapped", 0);
        }
    }

    //Plays level complete animations
    public void PerformBoostOut(TweenCallback callback)
    {
        // Level-complete exit: input is blocked at once, then a DOTween sequence times the effects
        // in seconds from its start.
        BoostNotifierController.Instance.animateSlowDown();
        MessageDispatcher.SendMessage("Disable Player Collider", 0);

        AudioPlayer.Instance.playMusicOnce("LevelComplete");

        CameraController.Instance.ChangeCamera("End");

        // Called directly with null because these handlers ignore their message; DisableMovement
        // also sends the player toward the first elevation.
        DisableControls(null);
        DisableMovement(null);
        DisableRotation(null);

        var sequence = DOTween.Sequence();

        MessageDispatcher.SendMessage("Start Boost Animation", 0);

        //Play a few animations in sequence to make it look like the player is flying away

        sequence.InsertCallback(
            1,
            delegate
            {
                //nothing currently here
            }
        );

        // At 2 s the speed jumps to 30; move keeps applying it even though movement is disabled.
        sequence.InsertCallback(
            2,
            delegate
            {
                //Setup boost effects
                speed = 30;

                AudioPlayer.Instance.playCrashSound();

                // Disables the camera root's FollowPlayerScript and its shaker before the
                // speed-up.
                CameraRootController.Instance.GetComponent<FollowPlayerScript>().enabled = false;
                CameraRootController.Instance.shakerInstance.enabled = false;

                GameObject backgroundParticles = GameObject.Find("BackGroundParticles");

                // Every child of BackGroundParticles needs a ParticleSystem, since Stop is called
                // on each one.
                for (int i = 0; i < backgroundParticles.transform.childCount; i++)
                {
                    backgroundParticles
                        .transform
                        .GetChild(i)
                        .GetComponent<ParticleSystem>()
                        .Stop();
                }

                // Widens the main camera's field of view to 80 over five seconds while shaking it
                // for one.
                Camera.main.DOFieldOfView(80, 5);
                Camera.main.DOShakePosition(1f, 1f, 40);
            }
        );

        // The caller's callback runs at 3 s, before the object is deactivated at 5 s.
        sequence.InsertCallback(3, callback);

        sequence.InsertCallback(
            5,
            delegate
            {
                //Disable self after a while
                gameObject.SetActive(false);
            }
        );
    }

    //Perform level boost out to end for clearing the boss level
    public void PerformBoostOutEnd()
    {
        // Boss-clear variant: no camera or UI changes, speed 100 at 2 s, deactivation at 4 s and
        // no caller callback.
        DisableControls(null);
        DisableMovement(null);
        DisableRotation(null);

        Sequence sequence = DOTween.Sequence();

        MessageDispatcher.SendMessage("Start Boost Animation End", 0);

        //Play a few animations in sequence to make it look like the player is flying away

        sequence.InsertCallback(
            1,
            delegate
            {
                //nothing currently here
            }
        );

        sequence.InsertCallback(
            2,
            delegate
            {
                //Setup boost effects
                speed = 100;

                AudioPlayer.Instance.playCrashSound();
                GameObject backgroundParticles = GameObject.Find("BackGroundParticles");

                for (int i = 0; i < backgroundParticles.transform.childCount; i++)
                {
                    backgroundParticles
                        .transform
                        .GetChild(i)
                        .GetComponent<ParticleSystem>()
                        .Stop();
                }
            }
        );

        sequence.InsertCallback(
            4,
            delegate
            {
                //Disable self after a while
                Instance.gameObject.SetActive(false);
            }
        );
    }

    //Move blimp
    public void move()
    {
        //Move forward at a constant speed
        transform.Translate(Vector3.forward * speed * Time.deltaTime);
    }

    //Rotate Blimp along z axis for a banking effect
    void Rotate()
    {
        //Bank plane
        velocity = (transform.position - previousPosition) / Time.deltaTime;
        // Stored after velocity is computed so the next frame measures only its own motion.
        previousPosition = transform.position;

        // Facing eases toward the measured velocity with z doubled, so sideways and vertical
        // motion tilt it less: velocity (0, 5, 20) gives a pitch of about 7° instead of 14°. The
        // blend factor is deltaTime times 25, about 0.42 at 60 fps.
        transform.rotation = Quaternion.Lerp(
            transform.rotation,
            Quaternion.LookRotation(new Vector3(velocity.x, velocity.y, velocity.z * 2)),
            Time.deltaTime * 25
        );

        // Base rotation
        Quaternion baseRotationTarget = Quaternion.AngleAxis(rotation, Vector3.forward);
        // Each frame closes 20% of the remaining angle, so the turn eases out and its pace depends
        // on frame rate.
        childElement.transform.localRotation = Quaternion.Slerp(
            childElement.transform.localRotation,
            baseRotationTarget,
            0.2f
        );

        // Virtual rotation
        Quaternion virtualRotationTarget = Quaternion.AngleAxis(
            virtualRotation,
            Vector3.forward
        );
        // virtualRotation keeps falling by 90 per tap, but the quaternion only encodes the angle
        // modulo 360, so -450 and -90 give the same target.
        virtualRotationLayer.transform.localRotation = Quaternion.Slerp(
            virtualRotationLayer.transform.localRotation,
            virtualRotationTarget,
            0.2f
        );
    }

    //Smooth animation to change elevation
    void Transform()
    {
        // The clamp keeps percentage at most 1, so the glide ends exactly on the target height.
        currentLerpTime += Time.deltaTime;
        if (currentLerpTime > lerpTime)
        {
            currentLerpTime = lerpTime;
        }
        float percentage = currentLerpTime / lerpTime;
        // Smoothstep easing t·t·(3 − 2t): with lerpTime 1.5, 0.375 s in gives t = 0.25 and 0.156,
        // and 0.75 s gives 0.5. Each frame lerps from the current position rather than the start,
        // so the height approaches the target faster than the curve alone.
        percentage = percentage * percentage * (3f - 2f * percentage);

        //Lerp player between positions
        Vector3 targetPosition = new Vector3(
            transform.position.x,
            elevations[currentElevationIndex],
            transform.position.z
        );

        // Perform the lerp
        transform.position = Vector3.Lerp(transform.position, targetPosition, percentage);
    }

    //Rotate for shooting targets and banking effect
    void rotateObject(IMessage rMessage)
    {
        // Both flags must be set; otherwise the tap changes nothing.
        if (!controlsEnabled)
        {
            return;
        }
        if (!rotationEnabled)
        {
            return;
        }

        // From a fresh start, taps give virtualRotation -90, -180, -270 while rotation alternates
        // -90, 0, -90.
        virtualRotation -= 90f;

        if (rotatedVertically)
        {
            rotation = 0;
            rotatedVertically = false;
        }
        else
        {
            rotation = -90f;
            rotatedVertically = true;
        }
    }

    //Move player up an elevation
    void moveObjectUp(IMessage rMessage)
    {
        if (!controlsEnabled)
        {
            return;
        }
        if (!movementEnabled)
        {
            return;
        }
        // Stops at the top entry; each step restarts the glide timer so the move eases from the
        // current height.
        if (currentElevationIndex != elevations.Length - 1)
        {
            currentElevationIndex++;
            currentLerpTime = 0f;
        }
    }

    //Handle boost logic
    void boost(IMessage rMessage)
    {
        if (!controlsEnabled)
        {
            return;
        }
        if (!boostingEnabled)
        {
            return;
        }
        // A swipe during any boost, including its slowdown, does nothing.
        if (!boosting)
        {
            //If currently in boost tutorial use infinite boost
            if (BoostTutorialController.Instance != null)
            {
                // In the boost tutorial the boost lasts until cancelled; otherwise it holds 2 s
                // after a 0.5 s ramp. Both add 20 to the current speed.
                if (BoostTutorialController.Instance.inTutorial)
                {
                    StartCoroutine(InfiniteBoost(speed + 20, 0.5f));

                    return;
                }
            }

            StartCoroutine(Boost(speed + 20, 2, 0.5f));
        }
    }

    void cancelBoost(IMessage message)
    {
        // Not gated by the enable flags; it only raises the flag, and the running coroutine reacts
        // on a later frame.
        if (boosting)
        {
            //Cancel boost and slow down
            boostCancelled = true;
        }
    }

    IEnumerator InfiniteBoost(float newSpeed, float lerpTime)
    {
        MessageDispatcher.SendMessage("Start Boost Flare", 0);

        Camera.main.DOShakePosition(2f, 0.2f, 40);
        Camera.main.DOShakeRotation(2f, 0.2f, 40);

        AudioPlayer.Instance.playBoostSound();

        boostParticles.Play();

        CameraController.Instance.showBoostFOV();

        boosting = true;

        //Gradullay speed up until new speed
        float elapsedTime = 0;
        // The speed before boosting is handed to SlowBoostDown as the speed to return to.
        float startingSpeed = speed;
        while (elapsedTime < lerpTime)
        {

            // elapsedTime is advanced after use, so the first frame uses 0 and the ramp stops
            // short of newSpeed, which the assignment after the loop sets exactly.
            speed = Mathf.Lerp(startingSpeed, newSpeed, (elapsedTime / lerpTime));
            elapsedTime += Time.deltaTime;

            yield return null;
        }

        speed = newSpeed;

        //Wait for player to cancel boost
        while (!boostCancelled)
        {
            yield return null;
        }

        // A cancel raised during the ramp is also seen by the wait loop, so slowdown starts right
        // after the ramp.
        StartCoroutine(SlowBoostDown(startingSpeed, 0.3f));
    }

    IEnumerator Boost(float newSpeed, float boostTime, float lerpTime)
    { 
        boosting = true;
        MessageDispatcher.SendMessage("Start Boost Flare", 0);

        Camera.main.DOShakePosition(2f, 0.2f, 40);
        Camera.main.DOShakeRotation(2f, 0.2f, 40);

        AudioPlayer.Instance.playBoostSound();

        boostParticles.Play();

        CameraController.Instance.showBoostFOV();

        //Gradullay speed up until new speed, lerp boost notifier fill to 0
        float elapsedTime = 0;
        float startingSpeed = speed;
        // With boostTime 2 and lerpTime 0.5 the total is 2.5 s: the notifier fill drops from 1 to
        // 0.8 over the ramp and to about 0 by the end of the hold.
        float totalBoostTime = boostTime + lerpTime;
        // The ramp does not check boostCancelled; a cancel during it is handled on the first frame
        // of the hold loop.
        while (elapsedTime < lerpTime)
        {

            speed = Mathf.Lerp(startingSpeed, newSpeed, (elapsedTime / lerpTime));
            elapsedTime += Time.deltaTime;

            BoostNotifierController.Instance.setNotifierFill(1 - (elapsedTime / totalBoostTime));

            yield return null;
        }

        speed = newSpeed;

        float elapsedBoostTime = 0;
        //Wait for boost time until slowing down and lerp boost notifier fill to 0
        while (elapsedBoostTime < boostTime)
        {
            // Clearing the flag and breaking skips the rest of the hold; the fill stays where it
            // was.
            if (boostCancelled)
            {
                boostCancelled = false;
                break;
            }

            elapsedBoostTime += Time.deltaTime;

            // elapsedTime still holds the ramp's final value, so the fill continues from where the
            // ramp left it.
            BoostNotifierController.Instance.setNotifierFill(1 - ((elapsedBoostTime + elapsedTime) / totalBoostTime));

            yield return null;
        }

        // Returns to the speed from before this boost, not to a fixed value.
        StartCoroutine(SlowBoostDown(startingSpeed, 0.3f));
    }

    IEnumerator SlowBoostDown(float newSpeed, float lerpTime)
    {
        AudioPlayer.Instance.playSlowdownSound();

        BoostNotifierController.Instance.animateSlowDown();
        CameraController.Instance.recoverFOV();

        MessageDispatcher.SendMessage("Stop Boost Flare", 0);

        //Gradullay slow until speed
        float elapsedTime = 0;
        float startingSpeed = speed;
        while (elapsedTime < lerpTime)
        {
            speed = Mathf.Lerp(startingSpeed, newSpeed, (elapsedTime / lerpTime));
            elapsedTime += Time.deltaTime;

            yield return null;
        }

        speed = newSpeed;

        boostParticles.Stop();

        // Clearing the cancel flag here drops any swipe left made during the slowdown.
        boostCancelled = false;
        // Cleared only after the 0.3 s slowdown, so new boosts stay blocked until then.
        boosting = false;
    }

    void slowToOrginalSpeed()
    {
        float speedToLerp = speed - boostSpeed;

        // Use DOTween to perform the lerp
        DOTween.To(() => speed, x => speed = x, speedToLerp, 2f);
    }

    //Move player down an elevation
    void moveObjectDown(IMessage rMessage)
    {
        if (!controlsEnabled)
        {
            return;
        }
        if (!movementEnabled)
        {
            return;
        }
        // Stops at index 0, the lowest elevation.
        if (currentElevationIndex != 0)
        {
            currentElevationIndex--;
            currentLerpTime = 0;
        }
    }
}
