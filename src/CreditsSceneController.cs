/*
 * Runs the credits scene. It fades in, plays a ten-second camera intro and keeps scrolling a layer
 * forward. It also offers a return to the main menu and external links, and logs both the screen
 * and each opened link to Firebase Analytics.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening;
using Firebase.Analytics;

public class CreditsSceneController : MonoBehaviour
{
    public GameObject camera, cameraScrollLayer;
    public CanvasGroup creditsCanvas;
    public AudioSource creditsMusic;

    // Start is called before the first frame update
    void Start()
    {
        FaderManager.Instance.FadeIn();
        IntroduceCamera();
    }

    // Update is called once per frame
    void Update()
    {
        // Scrolls 40 units per second along local z for as long as the scene runs.
        cameraScrollLayer.transform.Translate(new Vector3(0, 0, 40 * Time.deltaTime));

        if (Input.GetKeyUp(KeyCode.Escape))
        {
            GameManager.Instance.loadMainMenu();
        }
    }

    void IntroduceCamera()
    {
        FirebaseAnalytics.LogEvent(OutRushConstants.EVENT_SHOW_SCREEN, OutRushConstants.PARAMETER_SCREEN_NAME, "Credits");

        Sequence cameraSequence = DOTween.Sequence();
        cameraSequence.Append(camera.transform.DOLocalMoveY(15f, 10));
        cameraSequence.Insert(0, camera.transform.DORotate(new Vector3(-10f, 0f, 0f), 10f));
        // Timeline: the rise and tilt run from 0 to 10 s, the music starts at 3 s, and the canvas
        // fades in from 9 s to 13 s and only then accepts input.
        cameraSequence.Insert(9, creditsCanvas.DOFade(1, 4).OnComplete(() =>
        {
            creditsCanvas.interactable = true;
            creditsCanvas.blocksRaycasts = true;
        }));

        cameraSequence.InsertCallback(3, () => { creditsMusic.Play(); });

    }

    public void BackToMainMenu()
    {
        FaderManager.Instance.FadeOut(() =>
        {
            SceneManager.LoadScene("MainMenu");
        });
    }

    public void openLink(string link)
    {
        FirebaseAnalytics.LogEvent(OutRushConstants.EVENT_OPEN_LINK, OutRushConstants.PARAMETER_LINK, link);
        Application.OpenURL(link);
    }
}
