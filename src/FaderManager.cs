/*
 * Keeps one fader alive across scene loads and tweens its image's alpha with DOTween, running an
 * optional callback when each fade ends.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class FaderManager : MonoBehaviour
{
  public static FaderManager Instance;
  public bool instantiated;

  public Image faderImage;

  void Awake ()
  {
    // A later copy destroys itself so that Instance keeps pointing at the first fader.
    if (Instance != null && Instance != this)
    {
      Destroy(gameObject);
      return;
    }

    Instance = this;
    DontDestroyOnLoad(gameObject);
  }

  // Use this for initialization
  void Start ()
  {
    if (!instantiated)
    {
      DontDestroyOnLoad(this.transform.root.gameObject);
      instantiated = true;
    }
  }

  public void FadeIn(TweenCallback callback = null)
  {
    var sq = DOTween.Sequence();
    // Waits half a second, then fades the image to transparent over two seconds.
    sq.AppendInterval(0.5f);
    sq.Append(faderImage.DOFade(0, 2f).OnComplete(() =>
    {
      callback?.Invoke();
    }));
  }

  public void FadeOut(TweenCallback callback)
  {
    faderImage.DOFade(1, 0.4f).OnComplete(() => 
    {
      callback?.Invoke();
    });
  }
}
