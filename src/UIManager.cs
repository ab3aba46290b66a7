using UnityEngine;

/// <summary>
/// Shows and hides the gameplay panels: the in-game UI, the game-over screen, the challenge-complete
/// screen and the tutorial-complete screen. The two score screens are handed the current level
/// session when they show.
/// </summary>
public class UIManager : MonoBehaviour
{
    public static UIManager Instance;

    public GameObject gamePlayUI;
    public GameObject gameOverScreen;
    public GameObject challengeCompleteScreen;
    public GameObject tutorialCompleteScreen;

    void Awake()
    {
        Instance = this;
    }

    public void showGamePlayUI(bool show)
    {
        gamePlayUI.SetActive(show);
    }

    public void showGameOverScreen(bool show)
    {
        gameOverScreen.SetActive(show);
        if (show)
        {
            gameOverScreen.GetComponent<ChallengeFailedUIController>().showGameOverScreen(LevelSessionController.Instance.getLevelSession());
        }
    }

    public void showChallengeCompleteScreen(bool show)
    {
        challengeCompleteScreen.SetActive(show);
        if (show)
        {
            challengeCompleteScreen.GetComponent<ChallengeCompleteUIController>().showScores(LevelSessionController.Instance.getLevelSession());
        }
    }

    public void showTutorialCompleteScreen(bool show)
    {
        tutorialCompleteScreen.SetActive(show);
    }
}
