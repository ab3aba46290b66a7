/*
 * Runs the boost-and-brake tutorial step. When enabled it listens for right and left swipe
 * messages and shows a prompt and animation that suit the control style. A right swipe switches
 * the prompt to braking. A left swipe after that schedules the end of the section one second
 * later. Start publishes this component as the static Instance, and every left swipe clears
 * inTutorial.
 */
using com.ootii.Messages;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class BoostTutorialController : MonoBehaviour
{
    public static BoostTutorialController Instance;
    public TextMeshProUGUI instructionalText;

    public GameObject swipeRightAnimation;
    public GameObject swipeLeftAnimation;
    /// <summary>
    /// passedBoost makes braking count only after a boost. passedBrake stops a second left swipe
    /// from scheduling EndTutorial again.
    /// </summary>
    bool passedBoost;
    bool passedBrake;
    public bool inTutorial;

    // Start is called before the first frame update
    void Start()
    {
        Instance = this;
    }

    void OnEnable()
    {
        inTutorial = true;

        MessageDispatcher.AddListener("Swiped Right", PassBoost);
        MessageDispatcher.AddListener("Swiped Left", PassBrake);

        if (InputController.Instance.buttonControlsEnabled)
        {
            swipeRightAnimation.SetActive(false);
            swipeLeftAnimation.SetActive(false);
            instructionalText.text = "Press the Boost button to engage booster";
        }
        else
        {
            swipeRightAnimation.SetActive(true);
            swipeLeftAnimation.SetActive(false);
            instructionalText.text = "Swipe right to engage booster";
        }

    }

    /// <summary>
    /// Removing the listeners here means a hidden tutorial stops reacting to swipes. EndTutorial's
    /// deactivation is what triggers this.
    /// </summary>
    void OnDisable()
    {
        MessageDispatcher.RemoveListener("Swiped Right", PassBoost);
        MessageDispatcher.RemoveListener("Swiped Left", PassBrake);
    }

    void PassBoost(IMessage message)
    {
        if (InputController.Instance.buttonControlsEnabled)
        {
            swipeRightAnimation.SetActive(false);
            swipeLeftAnimation.SetActive(false);
            instructionalText.text = "Release the Boost button to engage brakes";
        }
        else
        {
            swipeRightAnimation.SetActive(false);
            swipeLeftAnimation.SetActive(true);
            instructionalText.text = "Swipe left to engage brakes";
        }

        passedBoost = true;
    }

    void PassBrake(IMessage message)
    {
        if (passedBoost && !passedBrake)
        {
            // Invoke looks the method up by its string name, so renaming EndTutorial breaks this
            // call without a compile error.
            Invoke("EndTutorial", 1f);
            swipeLeftAnimation.SetActive(false);
            passedBrake = true;
        }
        inTutorial = false;
    }


    void EndTutorial()
    {
        // The section-end message goes out before deactivation, and deactivation then runs
        // OnDisable.
        MessageDispatcher.SendMessage("End Section", 0f);
        this.gameObject.SetActive(false);
    }

}
