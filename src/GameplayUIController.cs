/*
 * Drives the in-game HUD. "Show Game UI" and "Hide Game UI" messages slide a panel in or out, and
 * nothing happens on tutorial levels. The timed-mode panel is used when the level's time limit is
 * positive, and the regular panel otherwise. Update copies time and fragment values from
 * LevelSessionController every frame.
 */
using UnityEngine;
using TMPro;
using DG.Tweening;
using UI.ThreeDimensional;

public class GameplayUIController : MonoBehaviour
{
    public GameObject gameVariablesPanel;
    public TextMeshProUGUI fragmentsCollected;
    public TextMeshProUGUI timeElapsed;
    public RectTransform gameplayPanel;
    public UIObject3D fragments;
    public UIObject3D clock;


    public GameObject timedVariablesPanel;
    public TextMeshProUGUI itemsDestroyed;
    public TextMeshProUGUI timeLeft;
    public RectTransform timedModePanel;
    public UIObject3D items;
    public UIObject3D rampageClock;

    void OnEnable()
    {
        com.ootii.Messages.MessageDispatcher.AddListener("Show Game UI", ShowGameUI);
        com.ootii.Messages.MessageDispatcher.AddListener("Hide Game UI", HideGameUI);
    }

    void OnDisable()
    {
        com.ootii.Messages.MessageDispatcher.RemoveListener("Show Game UI", ShowGameUI);
        com.ootii.Messages.MessageDispatcher.RemoveListener("Hide Game UI", HideGameUI);
    }

    void ShowGameUI(com.ootii.Messages.IMessage message)
    {
        if (!GameManager.Instance.currentLevel.tutorial)
        {
            // A timeLimit of 0 or less selects the regular panel.
            if (LevelManager.Instance.GetLevel().timeLimit > 0)
            {
                timedVariablesPanel.SetActive(true);
                // Anchor Y 0 is the on-screen position, and OutBack overshoots slightly before
                // settling there.
                timedModePanel.DOAnchorPosY(0, 1f).SetEase(Ease.OutBack);
            }
            else
            {
                gameVariablesPanel.SetActive(true);
                gameplayPanel.DOAnchorPosY(0, 1f).SetEase(Ease.OutBack);
            }
        }
    }

    void HideGameUI(com.ootii.Messages.IMessage message)
    {
        if (!GameManager.Instance.currentLevel.tutorial)
        {
            if (LevelManager.Instance.GetLevel().timeLimit > 0)
            {
                // The panel slides up to 500 and is deactivated only after the slide, so it stays
                // visible while moving.
                timedModePanel.DOAnchorPosY(500, 1f).SetEase(Ease.OutBack).OnComplete(() =>
               {
                   timedVariablesPanel.SetActive(false);
               });
            }
            else
            {
                gameplayPanel.DOAnchorPosY(150, 1f).SetEase(Ease.OutBack).OnComplete(() =>
               {
                   gameVariablesPanel.SetActive(false);
               });
            }
        }
    }

    void Update()
    {
        // Without a session instance the labels keep whatever text they last had.
        if (LevelSessionController.Instance != null)
        {
            timeElapsed.text = LevelSessionController.Instance.getLevelTime().ToString("N2");
            fragmentsCollected.text = LevelSessionController.Instance.getNumberOfFragments().ToString();

            // Both panels' labels are updated every frame whichever one is active. itemsDestroyed
            // shows the fragment count.
            itemsDestroyed.text = LevelSessionController.Instance.getNumberOfFragments().ToString();
            timeLeft.text = LevelSessionController.Instance.getLevelTimeLeft().ToString("N2");
        }
    }
}
