/*
 * Plays light or medium haptic impacts through Nice Vibrations, and skips both when the player has
 * turned haptics off in preferences.
 */
using MoreMountains.NiceVibrations;
using UnityEngine;

public class HapticFeedbackController : MonoBehaviour
{
    public static HapticFeedbackController Instance;

    private bool hapticFeedBackEnabled = true;


    // Start is called before the first frame update
    void Start()
    {
        Instance = this;
        // A missing key reads as 1, so haptics are on by default; the setting is read once, in the
        // same Start that sets Instance.
        int HapticOption = PlayerPrefs.GetInt(OutRushConstants.Option.HAPTICFEEDBACKOPTION.ToString(), 1);

        if (HapticOption == 1)
        {
            hapticFeedBackEnabled = true;
        }
        else
        {
            hapticFeedBackEnabled = false;
        }

    }

    public void performLightVibration()
    {
        if (hapticFeedBackEnabled)
        {
            MMVibrationManager.Haptic(HapticTypes.LightImpact);
        }
    }

    public void performMediumVibration()
    {
        if (hapticFeedBackEnabled)
        {
            MMVibrationManager.Haptic(HapticTypes.MediumImpact);
        }
    }


}
