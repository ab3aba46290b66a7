/*
 * Shakes this object's rotation in a half-second loop that never stops.
 */
using UnityEngine;
using DG.Tweening;

public class ShakerRotator : MonoBehaviour
{
    // Use this for initialization
    void Start ()
    {
        transform.DOShakeRotation(0.5f, 30.0f, 4, 10, true).SetLoops(-1);
    }
}
