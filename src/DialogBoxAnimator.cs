/*
 * Reveals dialog text on a UI Text one character at a time, playing the text loop sound during the
 * reveal and pulsing a next indicator once it finishes. Callers poll isDialogAnimating and call
 * SkipDialog to show the whole text at once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DialogBoxAnimator : MonoBehaviour
{
    private bool dialogAnimating = false, skipDialog = false;

    private Text dialogBoxTextComponent;

    private string textToAnimate = "This is a sample text to animate, it will span plently of lines to test how slow the reveal speed should be, please do not be alarmed by the length of this text.";

    public Animator nextIndicatorAnimator;


    void Awake()
    {
        dialogBoxTextComponent = this.GetComponent<Text>();
    }

    public bool isDialogAnimating()
    {
        return dialogAnimating;
    }

    public void AnimateText(string textToAnimate)
    {
        ClearText();
        this.textToAnimate = textToAnimate;
        StartCoroutine(RevealText());
    }

    public void ClearText()
    {
        dialogBoxTextComponent.text = string.Empty;
    }

    public void StartNextIndicatorPulse()
    {
        nextIndicatorAnimator.SetBool("pulsing", true);
    }

    public void StopNextIndicatorPulse()
    {
        nextIndicatorAnimator.SetBool("pulsing", false);
    }

    public void SkipDialog()
    {
        skipDialog = true;
    }

    /// <summary>
    /// Timing: a 0.3 s pause, then one character per 0.01 s, or per frame if frames are slower, so
    /// 160 characters take at least 1.6 s. Empty text pulses the indicator right after the pause.
    /// </summary>
    IEnumerator RevealText()
    {
        dialogAnimating = true;
        //Wait until dialog is opened
        yield return new WaitForSeconds(0.3f);

        AudioPlayer.Instance.playTextLoop(true);

        for (int i = 0; i < textToAnimate.Length; i++)
        {
            dialogBoxTextComponent.text += textToAnimate[i];

            // The flag is checked after each character, so a skip shows the full text at once. A
            // skip requested with no reveal running stays set and cuts the next reveal after its
            // first character.
            if (skipDialog)
            {
                AudioPlayer.Instance.playTextLoop(false);
                dialogBoxTextComponent.text = textToAnimate;
                skipDialog = false;
                break;
            }

            yield return new WaitForSeconds(0.01f);
        }

        dialogAnimating = false;
        AudioPlayer.Instance.playTextLoop(false);

        StartNextIndicatorPulse();

    }
}
