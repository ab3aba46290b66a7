/*
 * Turns touch and gamepad input into named messages on the shared MessageDispatcher, so gameplay
 * scripts react to messages such as "Swiped Up", "Tapped", "LongPressed" and "Let Go" rather than
 * reading devices themselves. Start reads a saved option that picks on-screen buttons or swipe
 * input, activates one set and hides the other, then subscribes to enable/disable messages that
 * show or hide button groups. Update runs a long-press timer while a touch is held and maps
 * gamepad buttons to the same messages. In swipe mode it also watches raw touches to start and
 * reset that timer.
 */
using InControl;
using com.ootii.Messages;
using UnityEngine;

public class InputController : MonoBehaviour
{

    #region variable declarations
    /// <summary>
    /// Assigned in Start, not Awake, so it stays null until this component's Start has run.
    /// </summary>
    public static InputController Instance;

    bool gestureApplied;

    /// <summary>
    /// Cleared when a touch begins and set again when a touch ends or is cancelled; Update only
    /// advances the long-press timer while this is false.
    /// </summary>
    public bool letGoOfScreen = true;
    /// <summary>
    /// Latch that makes "LongPressed" go out once per hold; while it is set, the gamepad Action4
    /// button sends no "Tapped".
    /// </summary>
    public bool longPressing;
    public bool action1Pressed;
    /// <summary>
    /// Seconds a touch must be held before a long press is reported. At 60 frames per second
    /// (deltaTime about 0.0167), 0.2 is reached after about 12 frames.
    /// </summary>
    public float longPressTime = 0.2f;
    public float longPressCountUp;
    private bool countingLongPress;
    #endregion Variable Declarations

    //button controls
    public bool buttonControlsEnabled;
    /// <summary>
    /// Swipe input object, active only when button controls are off.
    /// </summary>
    public TouchSwipeControl touchSwipeControl;
    /// <summary>
    /// Every on-screen button; Start shows all of them in button mode and hides all of them
    /// otherwise. The group fields below are toggled by the enable/disable messages.
    /// </summary>
    public TouchButtonControl[] touchButtonControls;
    public TouchButtonControl boostButton;
    public TouchButtonControl shootButton;
    public TouchButtonControl[] movementButtons;
    public TouchButtonControl rotateButton;

    /// <summary>
    /// Record whether each button group is showing, so a repeated enable or disable message does
    /// nothing the second time.
    /// </summary>
    bool movementEnabled = true;
    bool rotationEnabled = true;
    bool boostEnabled = true;
    bool shootEnabled = true;

    // Use this for initialization
    void Start()
    {
        Instance = this;
        // A missing option reads as 0 and selects swipe controls; any stored value other than 0
        // selects buttons.
        if(PlayerPrefs.GetInt(OutRushConstants.Option.BUTTONSOPTION.ToString(), 0) == 0)
        {
            buttonControlsEnabled = false;
        } else
        {
            buttonControlsEnabled = true;
        }

        // The two input modes are exclusive: one set is switched on and the other switched off.
        if (buttonControlsEnabled)
        {
            touchSwipeControl.gameObject.SetActive(false);
            foreach (TouchButtonControl tbc in touchButtonControls)
            {
                tbc.gameObject.SetActive(true);
            }
        }
        else
        {
            touchSwipeControl.gameObject.SetActive(true);
            foreach (TouchButtonControl tbc in touchButtonControls)
            {
                tbc.gameObject.SetActive(false);
            }
        }

        // listen for messages for when to enable or disable buttons and buttongroups
        MessageDispatcher.AddListener("Disable Movement",
            DisableMovement, true);
        // Each message name gets its own handler, and OnDisable removes the same eight pairs; a
        // new pair has to be added in both places.
        MessageDispatcher.AddListener("Enable Movement",
            EnableMovement, true);
        MessageDispatcher.AddListener("Disable Rotation",
            DisableRotation, true);
        MessageDispatcher.AddListener("Enable Rotation",
            EnableRotation, true);
        MessageDispatcher.AddListener("Disable Guns",
            DisableGuns, true);
        MessageDispatcher.AddListener("Enable Guns",
            EnableGuns, true);
        MessageDispatcher.AddListener("Disable Boost",
            DisableBoost, true);
        MessageDispatcher.AddListener("Enable Boost",
            EnableBoost, true);
    }

    void OnDisable()
    {
        MessageDispatcher.RemoveListener("Disable Movement",
            DisableMovement, true);
        MessageDispatcher.RemoveListener("Enable Movement",
            EnableMovement, true);
        MessageDispatcher.RemoveListener("Disable Rotation",
            DisableRotation, true);
        MessageDispatcher.RemoveListener("Enable Rotation",
            EnableRotation, true);
        MessageDispatcher.RemoveListener("Disable Guns",
            DisableGuns, true);
        MessageDispatcher.RemoveListener("Enable Guns",
            EnableGuns, true);
        MessageDispatcher.RemoveListener("Disable Boost",
            DisableBoost, true);
        MessageDispatcher.RemoveListener("Enable Boost",
            EnableBoost, true);
    }

    /// <summary>
    /// Hides the movement buttons. It acts only in button mode and only if they are showing; in
    /// swipe mode the message is ignored.
    /// </summary>
    private void DisableMovement(IMessage message)
    {
        if (buttonControlsEnabled)
        {
            if (movementEnabled)
            {
                foreach (TouchButtonControl tbc in movementButtons)
                {
                    tbc.gameObject.SetActive(false);
                }
                movementEnabled = false;
            }
        }
    }

    /// <summary>
    /// Reverse of DisableMovement, with the same button-mode and current-state checks.
    /// </summary>
    private void EnableMovement(IMessage message)
    {
        if (buttonControlsEnabled)
        {
            if (!movementEnabled)
            {
                foreach (TouchButtonControl tbc in movementButtons)
                {
                    tbc.gameObject.SetActive(true);
                }
                movementEnabled = true;
            }
        }
    }

    /// <summary>
    /// This and the three pairs below follow the movement pattern for a single button each.
    /// </summary>
    private void DisableRotation(IMessage message)
    {
        if (buttonControlsEnabled)
        {
            if (rotationEnabled)
            {
                rotateButton.gameObject.SetActive(false);
                rotationEnabled = false;
            }
        }
    }

    private void EnableRotation(IMessage message)
    {
        if (buttonControlsEnabled)
        {
            if (!rotationEnabled)
            {
                rotateButton.gameObject.SetActive(true);
                rotationEnabled = true;
            }
        }
    }

    /// <summary>
    /// Works on boostButton in the same way; it does nothing when button controls are off.
    /// </summary>
    private void DisableBoost(IMessage message)
    {
        if (buttonControlsEnabled)
        {
            if (boostEnabled)
            {
                boostButton.gameObject.SetActive(false);
                boostEnabled = false;
            }
        }
    }

    private void EnableBoost(IMessage message)
    {
        if (buttonControlsEnabled)
        {
            if (!boostEnabled)
            {
                boostButton.gameObject.SetActive(true);
                boostEnabled = true;
            }
        }
    }

    /// <summary>
    /// The "Disable Guns" message is tracked by the shootEnabled flag and hides shootButton.
    /// </summary>
    private void DisableGuns(IMessage message)
    {
        if (buttonControlsEnabled)
        {
            if (shootEnabled)
            {
                shootButton.gameObject.SetActive(false);
                shootEnabled = false;
            }
        }
    }

    private void EnableGuns(IMessage message)
    {
        if (buttonControlsEnabled)
        {
            if (!shootEnabled)
            {
                shootButton.gameObject.SetActive(true);
                shootEnabled = true;
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        //part of long press functionality to be picked up by controllers in other scripts
        if (!letGoOfScreen)
        {
            // Counts seconds since the touch began; the value is reset to 0 only when a touch ends
            // or is cancelled, which the loop below handles in swipe mode.
            longPressCountUp += Time.deltaTime;
            if (longPressCountUp >= longPressTime)
            {
                // Without this check, "LongPressed" would be sent on every frame after the
                // threshold while the touch is held.
                if (!longPressing)
                {
                    longPressing = true;
                    MessageDispatcher.SendMessage("LongPressed", 0f);
                }
            }
        }

        // Whichever device InControl currently treats as active; each WasPressed/WasReleased check
        // below is true only on the frame the state changes.
        var inputDevice = InputManager.ActiveDevice;

        if (inputDevice.DPadUp.WasPressed)
        {
            MessageDispatcher.SendMessage("Swiped Up", 0f);
        }
        if (inputDevice.DPadDown.WasPressed)
        {
            MessageDispatcher.SendMessage("Swiped Down", 0f);
        }
        // In button mode the D-pad's horizontal directions are ignored, while the left stick and
        // Action3 below are not checked against the mode.
        if (inputDevice.DPadRight.WasPressed)
        {
            if (!buttonControlsEnabled)
            {
                MessageDispatcher.SendMessage("Swiped Right", 0f);
            }
        }
        if (inputDevice.DPadLeft.WasPressed)
        {
            if (!buttonControlsEnabled)
            {
                MessageDispatcher.SendMessage("Swiped Left", 0f);
            }
        }
        // Suppressed during a long press so the same hold is not also reported as a tap.
        if (inputDevice.Action4.WasPressed)
        {
            if (!longPressing)
            {
                MessageDispatcher.SendMessage("Tapped", 0f);
            }
        }
        if (inputDevice.LeftStickUp.WasPressed)
        {
            MessageDispatcher.SendMessage("Swiped Up", 0f);
        }
        if (inputDevice.LeftStickDown.WasPressed)
        {
            MessageDispatcher.SendMessage("Swiped Down", 0f);
        }
        // Action3 uses both edges: pressing sends "Swiped Right" and releasing sends "Swiped
        // Left".
        if (inputDevice.Action3.WasPressed)
        {
            MessageDispatcher.SendMessage("Swiped Right", 0f);
        }
        if (inputDevice.Action3.WasReleased)
        {
            MessageDispatcher.SendMessage("Swiped Left", 0f);
        }
        // Action1 sends "LongPressed" right away on press, with no hold timer, and "Let Go" on
        // release, standing in for a held touch.
        if (inputDevice.Action1.WasPressed)
        {
            MessageDispatcher.SendMessage("LongPressed", 0f);
        }
        if (inputDevice.Action1.WasReleased)
        {
            MessageDispatcher.SendMessage("Let Go", 0f);
        }
        if (inputDevice.RightBumper.WasPressed)
        {
            MessageDispatcher.SendMessage("Tapped", 0f);
        }
        if (inputDevice.LeftBumper.WasPressed)
        {
            MessageDispatcher.SendMessage("Tapped", 0f);
        }
        if (inputDevice.RightTrigger.WasPressed)
        {
            MessageDispatcher.SendMessage("Tapped", 0f);
        }
        if (inputDevice.LeftTrigger.WasPressed)
        {
            MessageDispatcher.SendMessage("Tapped", 0f);
        }
        // Check to see if the screen has just been touched or released. Used for long press functionality and other.
        if (!buttonControlsEnabled)
        {
            // Touch tracking runs only in swipe mode, so in button mode letGoOfScreen,
            // longPressing and the timer are not reset here.
            for (int i = 0; i < TouchManager.Touches.Count; i++)
            {
                // Any new finger starts the hold; the timer keeps its current value rather than
                // restarting.
                if (TouchManager.Touches[i].phase == UnityEngine.TouchPhase.Began)
                {
                    letGoOfScreen = false;
                }
                if (TouchManager.Touches[i].phase == UnityEngine.TouchPhase.Ended || TouchManager.Touches[i].phase == UnityEngine.TouchPhase.Canceled)
                {
                    // Ending or cancelling any touch resets the long-press state and sends "Let Go".
                    letGoOfScreen = true;
                    // Clearing the latch and the counter together lets the next hold fire
                    // "LongPressed" again after a full longPressTime.
                    longPressing = false;
                    longPressCountUp = 0f;
                    MessageDispatcher.SendMessage("Let Go", 0f);
                }
            }
        }
    }

    /// <summary>
    /// Public and without arguments; it sends "Tapped" in button mode and does nothing in swipe
    /// mode.
    /// </summary>
    public void SkipDialogWithButtonControl()
    {
        if (buttonControlsEnabled)
        {
            MessageDispatcher.SendMessage("Tapped", 0f);
        }
    }

}
