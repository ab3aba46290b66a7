/*
 * Tags a spawned editor obstacle with its section list index.
 */
using UnityEngine;

public class EditorObstacleController : MonoBehaviour {
    public int obstacleIndex;
    
}
