/*
 * Escape toggles pausing by reading Time.timeScale. At 1 it pauses music, shows the menu and
 * freezes time; at 0 it resumes and then loads the main menu.
 */
using UnityEngine;

public class PauseController : MonoBehaviour
{
    public GameObject pauseMenu;

    void Update() {
        if (Input.GetKeyUp(KeyCode.Escape)) {
            // At any other scale, such as 0.5, Escape does nothing.
            if (Time.timeScale == 1.0f) {
                PauseGame();
            }
            else if (Time.timeScale == 0.0f) {
                ResumeGame();

                // Go to Menu
                GameManager.Instance.loadMainMenu();
            }
        }
    }

    public void PauseGame() {
        AudioPlayer.Instance.pauseMusic();
        pauseMenu.SetActive(true);
        Time.timeScale = 0.0f;
    }

    public void ResumeGame() {
        AudioPlayer.Instance.resumeMusic();
        pauseMenu.SetActive(false);
        Time.timeScale = 1.0f;
    }
}
