/*
 * Moves a grinder object up and down between two heights once the player comes within 100 units
 * along z. OnEnable flattens this object to y = 0 and moves the recorded height onto the grinder's
 * local position. FixedUpdate then steps the grinder each physics tick, and the flag below picks
 * the direction.
 */
using UnityEngine;

public class MoveableGrinderController : MonoBehaviour
{
    public float grinderStartPosition;
    public GameObject grinder;
    public GameObject player;
    public float movingSpeed;
    /// <summary>
    /// Direction flag. It flips only when the grinder's world y reaches a limit, so each sweep can
    /// go past 13 or 2.5 by one step.
    /// </summary>
    bool movingUp = true;

    void OnEnable()
    {
        grinderStartPosition = this.transform.position.y;
        this.transform.position = new Vector3(this.transform.position.x, 0, this.transform.position.z);
        grinder.transform.localPosition = new Vector3(0, grinderStartPosition, 0);
        if (PlayerController.Instance != null) {
            player = PlayerController.Instance.gameObject;
        }
    }

    void FixedUpdate()
    {
        if (player != null) 
        {
            if ((this.transform.position.z - player.transform.position.z) < 100) 
            {
                if (movingUp) 
                {
                    if (grinder.transform.position.y < 13)
                    {
                        grinder.transform.Translate(0, movingSpeed * Time.deltaTime, 0);
                    }
                    else 
                    {
                        movingUp = false;
                    }
                }
                else 
                {
                    if (grinder.transform.position.y > 2.5)
                    {
                        grinder.transform.Translate(0, -movingSpeed * Time.deltaTime, 0);
                    }
                    else 
                    {
                        movingUp = true;
                    }
                }
            }
        }
    }
}
