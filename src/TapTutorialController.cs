/*
 * Counts taps for the rotation tutorial. Each "Tapped" message adds to numberOfTapsDone, and
 * reaching numberOfTapsTodo ends the section and hides this object. The prompt and animation
 * follow the control style.
 */
using UnityEngine;
using TMPro;
using com.ootii.Messages;

public class TapTutorialController : MonoBehaviour
{
    /// <summary>
    /// Not reset on enable, so taps counted earlier still count after the object is re-enabled.
    /// </summary>
    public int numberOfTapsDone = 0;
    public int numberOfTapsTodo = 3;

    public TextMeshProUGUI tapText;
    public GameObject tapAnimation;

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// An override must call the base method, or the "Tapped" listener is never added.
    /// </summary>
    protected virtual void OnEnable()
    {
        MessageDispatcher.AddListener("Tapped", qualifySwipe);
        
        if (InputController.Instance.buttonControlsEnabled)
        {
            tapAnimation.SetActive(false);
            tapText.text = "Press Rotate to rotate your craft";
        }
        else
        {
            tapAnimation.SetActive(true);
            tapText.text = "Tap anywhere on the screen to rotate your craft.";
        }

    }

    protected virtual void OnDisable()
    {
        MessageDispatcher.RemoveListener("Tapped", qualifySwipe);
    }


    void qualifySwipe(IMessage rMessage)
    {
        numberOfTapsDone += 1;
        // With the default of 3, the third tap sends "End Section" and deactivates the object,
        // which removes the listener.
        if(numberOfTapsDone >= numberOfTapsTodo)
        {
            MessageDispatcher.SendMessage("End Section", 0f);
            this.gameObject.SetActive(false);
        }

    }

}
