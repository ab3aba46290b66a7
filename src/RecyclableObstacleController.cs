/*
 * Reactivates every direct child whenever this object is enabled, restoring any children hidden
 * earlier.
 */
using com.ootii.Messages;
using UnityEngine;

public class RecyclableObstacleController : MonoBehaviour
{
    void OnEnable()
    {
        //Reenable all prefab child elements
        for (int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).gameObject.SetActive(true);
        }
    }
}
