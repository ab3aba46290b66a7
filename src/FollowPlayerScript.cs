using UnityEngine;

/// <summary>
/// Keeps this object's x and y and tracks only the player's z plus zOffSet.
/// </summary>
public class FollowPlayerScript : MonoBehaviour
{
    public GameObject player;
    public float zOffSet;

    // Update is called once per frame
    void LateUpdate()
    {
        // Runs in LateUpdate so the player has already moved this frame; with no player it stays.
        if (player != null)
            this.transform.position = new Vector3(this.transform.position.x, this.transform.position.y, player.transform.position.z + zOffSet);

    }

    void OnEnable()
    {

        // Find returns null when no active "Player" exists, and player is then left as it was.
        if (GameObject.Find("Player") != null)
        {
            player = GameObject.Find("Player");
        }


    }
}
