/*
 * Handles menu buttons by passing each request to GameManager. The back, restart and next-level
 * handlers first disable their own Button so a second click can't start the load again. All
 * handlers except the easter-egg one play the selection sound.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
public class ButtonController : MonoBehaviour
{
    public void BackToMainMenu()
    {
        // GetComponent returns null if no Button sits on this object, and this line would then
        // throw before the load starts.
        gameObject.GetComponent<Button>().enabled = false;
        AudioPlayer.Instance.playSelectionSound();

        GameManager.Instance.loadMainMenu();
    }


    public void RestartLevel()
    {
        gameObject.GetComponent<Button>().enabled = false;
        AudioPlayer.Instance.playSelectionSound();
        GameManager.Instance.restartLevel();
    }

    public void NextLevel()
    {
        gameObject.GetComponent<Button>().enabled = false;
        AudioPlayer.Instance.playSelectionSound();
        GameManager.Instance.loadNextLevel();
    }

    public void ShowLeaderBoards()
    {
        AudioPlayer.Instance.playSelectionSound();
        GameManager.Instance.ShowLeaderBoardForCurrentLevel();
    }

    public void StartEasterEgg()
    {
        GameManager.Instance.loadEasterEgg();
    }
}
