/*
 * Drives the brightness of this object's LensFlare from boost messages: two messages set fixed
 * levels and two start timed DOTween sequences. OnEnable caches the component and subscribes, and
 * OnDisable unsubscribes the same four handlers.
 */
using DG.Tweening;
using com.ootii.Messages;
using UnityEngine;

public class LensFlareController : MonoBehaviour {

    private LensFlare lensFlare;
    // Use this for initialization
    void OnEnable()
    {
        // The component is fetched only once, so later re-enables reuse the cached reference.
        if (lensFlare == null)
        {
            lensFlare = GetComponent<LensFlare>();
        }

        MessageDispatcher.AddListener("Start Boost Flare", StartBoostFlare);
        MessageDispatcher.AddListener("Stop Boost Flare", StopBoostFlare);
        MessageDispatcher.AddListener("Start Boost Animation", StartBoostAnim);
        MessageDispatcher.AddListener("Start Boost Animation End", StartBoostAnimEnd);
    }

    private void OnDisable()
    {
        MessageDispatcher.RemoveListener("Start Boost Flare", StartBoostFlare);
        MessageDispatcher.RemoveListener("Stop Boost Flare", StopBoostFlare);
        MessageDispatcher.RemoveListener("Start Boost Animation", StartBoostAnim);
        MessageDispatcher.RemoveListener("Start Boost Animation End", StartBoostAnimEnd);
    }

    /// <summary>
    /// Sets brightness instantly to 0.3; StopBoostFlare drops it back to 0.1.
    /// </summary>
    private void StartBoostFlare(IMessage message)
    {
        lensFlare.brightness = 0.3f;
    }

    private void StopBoostFlare(IMessage message)
    {
        lensFlare.brightness = 0.1f;
    }

    /// <summary>
    /// Timeline of the sequence: from 0 to 2 seconds brightness moves to 1.0, from 2 to 2.3 seconds
    /// to 2, it holds at 2 until 2.5, then falls to 0.05 by 3 seconds.
    /// </summary>
    private void StartBoostAnim(IMessage message)
    {
        // The sequence is not stored, so nothing here can stop it once it has started.
        Sequence lensFlareAnimation = DOTween.Sequence();      
        // The getter is read when each tween starts, so each step begins from whatever brightness
        // the previous step left.
        lensFlareAnimation.Insert(0f, DOTween.To(() => lensFlare.brightness, x => lensFlare.brightness = x, 1.0f, 2f));
        lensFlareAnimation.Insert(2f, DOTween.To(() => lensFlare.brightness, x => lensFlare.brightness = x, 2f, 0.3f));
        //to cover the period betweeen the player's actual in world position and booster position
        lensFlareAnimation.Insert(2.5f, DOTween.To(() => lensFlare.brightness, x => lensFlare.brightness = x, 0.05f, 0.5f));
    }

    /// <summary>
    /// Same three-step shape as StartBoostAnim but dimmer: 0.2 over 2 seconds, 0.8 over 0.3
    /// seconds, then 0.05 over the last 0.5 seconds.
    /// </summary>
    private void StartBoostAnimEnd(IMessage message)
    {
        Sequence lensFlareAnimation = DOTween.Sequence();
        lensFlareAnimation.Insert(0f, DOTween.To(() => lensFlare.brightness, x => lensFlare.brightness = x, 0.2f, 2f));
        lensFlareAnimation.Insert(2f, DOTween.To(() => lensFlare.brightness, x => lensFlare.brightness = x, 0.8f, 0.3f));
        //to cover the period betweeen the player's actual in world position and booster position
        lensFlareAnimation.Insert(2.5f, DOTween.To(() => lensFlare.brightness, x => lensFlare.brightness = x, 0.05f, 0.5f));
    }
}
