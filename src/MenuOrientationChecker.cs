/*
 * Exposes GameManager's orientation check as an instance method on a component.
 */
using UnityEngine;

public class MenuOrientationChecker : MonoBehaviour
{

    public void CheckOrientation()
    {
        GameManager.Instance.CheckOrientation();
    }

}
