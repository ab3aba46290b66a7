/*
 * Waits for the player to fire and then stop. A "LongPressed" message marks firing, and a later
 * "Let Go" message ends the section and hides this object. Listeners follow enable and disable,
 * and the prompt matches the control style.
 */
using com.ootii.Messages;
using TMPro;
using UnityEngine;

public class CombatTutorialController : MonoBehaviour
{


    int numberOfTimesFired;
    bool longPressed;

    public TextMeshProUGUI combatText;
    public GameObject combatAnimation;


    void OnEnable()
    {
        // Resetting this means that after re-enabling, a new press is needed before a release
        // counts.
        longPressed = false;
        MessageDispatcher.AddListener("LongPressed", OnWeaponFired);
        MessageDispatcher.AddListener("Let Go", OnWeaponCeaseFire);

        if(InputController.Instance.buttonControlsEnabled)
        {
            combatAnimation.SetActive(false);
            combatText.text = "Press the Shoot button to fire your weapon";
        }
        else
        {
            combatAnimation.SetActive(true);
            combatText.text = "Press and hold the screen to fire your weapon";
        }
    }

    void OnDisable()
    {
        MessageDispatcher.RemoveListener("LongPressed", OnWeaponFired);
        MessageDispatcher.RemoveListener("Let Go", OnWeaponCeaseFire);
    }

    void OnWeaponFired(IMessage message)
    {
        longPressed = true;
    }

    void OnWeaponCeaseFire(IMessage message)
    {

        // A "Let Go" without an earlier "LongPressed" is ignored.
        if(longPressed)
        {
            MessageDispatcher.SendMessage("End Section", 0f);
            // Deactivating runs OnDisable, which removes both listeners.
            this.gameObject.SetActive(false);
        }
    }


}
