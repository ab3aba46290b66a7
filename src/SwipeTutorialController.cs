/*
 * Counts swipes for the elevation tutorial. Up and down swipe messages both add to
 * numberOfSwipesDone. Reaching numberOfSwipesTodo ends the section and hides this object. The
 * prompt and animation follow the control style.
 */
using UnityEngine;
using TMPro;
using com.ootii.Messages;

public class SwipeTutorialController : MonoBehaviour
{
    /// <summary>
    /// The count isn't reset in OnEnable, so a re-enabled object keeps the swipes it already
    /// counted.
    /// </summary>
    public int numberOfSwipesDone = 0;
    public int numberOfSwipesTodo = 3;

    public TextMeshProUGUI swipeText;
    public GameObject swipeAnimation;

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// Subclasses that override this need to call the base method to keep the listeners registered.
    /// </summary>
    protected virtual void OnEnable()
    {
        MessageDispatcher.AddListener("Swiped Up", qualifySwipe);
        MessageDispatcher.AddListener("Swiped Down", qualifySwipe);

        if (InputController.Instance.buttonControlsEnabled)
        {
            swipeAnimation.SetActive(false);
            swipeText.text = "Press Up and Down to Change Elevation";
        }
        else
        {
            swipeAnimation.SetActive(true);
            swipeText.text = "Swipe Up and Down To Change Height";
        }

    }

    protected virtual void OnDisable()
    {
        MessageDispatcher.RemoveListener("Swiped Up", qualifySwipe);
        MessageDispatcher.RemoveListener("Swiped Down", qualifySwipe);
    }


    void qualifySwipe(IMessage rMessage)
    {
        numberOfSwipesDone += 1;
        // With the default of 3, the third swipe ends the section. With a target of 0 or less, the
        // first swipe ends it.
        if(numberOfSwipesDone >= numberOfSwipesTodo)
        {
            MessageDispatcher.SendMessage("End Section", 0f);
            // Deactivating runs OnDisable, so later swipes no longer count.
            this.gameObject.SetActive(false);
        }
    }

}
