/*
 * Shows the level-failed screen. showGameOverScreen starts several things at once: it picks a
 * random tip, plays the failed sound, fades the panel over two seconds to 80% black, scales in the
 * label over two seconds and scales in the button panel over 0.4 s. The tip text and toggle layer
 * switch on only when the fade finishes.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;

public class ChallengeFailedUIController : MonoBehaviour
{

    LevelSessionController.LevelSession levelSession;

    public Image challengeFailedPanel;
    public GameObject challengeFailedLabel;
    public GameObject buttonPanel;
    public GameObject toggleLayer;
    public GameObject tipsText;

    public TextMeshProUGUI tipText;

    int numberOfFragmentsCollected;
    int numberOfSkillPointsEarned;
    int totalScore;

    /// <summary>
    /// One entry is picked at random each time the screen is shown.
    /// </summary>
    string[] tips = {
        "Tip: You can slow down when in a boost by swiping left or letting go of the boost button.",
        "Tip: Make your gestures as fast as you can, OutRush recognises commands like it does combos.",
        "Tip: Always take the safer route if you aren't experienced with OutRush.",
        "Tip: Don't give up! Remember, practice makes perfect.",
        "Tip: Don't forget that you can slowdown/brake during a boost, swipe left to do so.",
        "Tip: Sometimes you can barrel through multiple obstacles on one boost without slowdown.",
        "Tip: Keep your eye on the boost bar, boosts are not unlimited, plan accordingly and brake on time.",
        "Tip: Remember, you can always brake anytime during a boost, braking is very important!",
        "Tip: We can't stress how much braking is needed in this game, don't be casual about it.",
        "Tip: You can switch control styles in the settings menu.",
        "Tip: If you are having performance issues, consider reducing your screen resolution from device display settings.",
        "Tip: Leaving a positive review helps us gain more exposure, giving us reason to expand this game more ;).",
        "Tip: Stay Tuned for the level editor mode coming soon!."
        };

    public void showGameOverScreen(LevelSessionController.LevelSession levelSession)
    {
        this.levelSession = levelSession;
        startAnimations();
    }

    void startAnimations()
    {
        // The int overload of Random.Range leaves out the upper bound, so the index runs from 0 to
        // Length - 1.
        tipText.text = tips[Random.Range(0, tips.Length)];
        // The panel starts as fully transparent black, so the DOColor tween fades it in.
        challengeFailedPanel.color = new Color(0f, 0f, 0f, 0f);
        challengeFailedLabel.transform.localScale = new Vector3(100f, 0.5f, 1);
        buttonPanel.SetActive(false);

        AudioPlayer.Instance.playMusicOnce("LevelFailed");
        animateShowImagePanel();
        animateChallengeFailed();
        // These animations aren't chained, so the buttons finish appearing well before the
        // two-second fade ends.
        animateShowButtons();
    }

    void animateChallengeFailed()
    {
        challengeFailedLabel.transform.DOScale(Vector3.one, 2f);
    }

    void animateShowImagePanel()
    {
        challengeFailedPanel.DOColor(new Color(0f, 0f, 0f, 0.8f), 2f).OnComplete(() =>
        {
            tipsText.SetActive(true);
            toggleLayer.SetActive(true);
        });
    }

    void animateShowButtons()
    {
        buttonPanel.SetActive(true);
        buttonPanel.transform.localScale = new Vector3(100f, 0.5f, 1);
        buttonPanel.transform.DOScale(Vector3.one, 0.4f);
    }


}
