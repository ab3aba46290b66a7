/*
 * Drives a fill-type UI image used as a boost indicator: callers set the fill directly, and the
 * slowdown animation drains it to empty over one second. Instance is assigned in Start, not Awake.
 */
using UnityEngine;

using UnityEngine.UI;
using DG.Tweening;

public class BoostNotifierController : MonoBehaviour
{
    public static BoostNotifierController Instance;
    public Image boostNotifierImage;

    // Start is called before the first frame update
    void Start()
    {
        Instance = this;
    }

    public void setNotifierFill(float fill)
    {
        this.boostNotifierImage.fillAmount = fill;
    }

    public void animateSlowDown()
    {
        DOTween.Kill(boostNotifierImage);
        boostNotifierImage.DOFillAmount(0, 1).SetEase(Ease.OutCubic);
    }
}
