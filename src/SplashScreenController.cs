using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SplashScreenController : MonoBehaviour
{
    public CanvasGroup cynotecLogo;

    // Start is called before the first frame update
    void Start()
    {
        var sequence = DOTween.Sequence();
        // About 5 seconds in total: 1s fade in, 3s hold, 1s fade out, then the main menu loads.
        sequence.Append(cynotecLogo.DOFade(1, 1f));
        sequence.AppendInterval(3);
        sequence.Append(cynotecLogo.DOFade(0, 1f));
        sequence.OnComplete(delegate
        {
            // Go to the main menu
            SceneManager.LoadScene("MainMenu");
        });
    }

    // Update is called once per frame
    void Update() { }
}
