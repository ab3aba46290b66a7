using UnityEngine;

/// <summary>
/// Spins a UI element by rotation times rotationSpeed degrees per second.
/// </summary>
public class UIRotator : MonoBehaviour
{
    // Create a vector for our speed. We'll adjust the speed in the inspector.
    public Vector3 rotation;

    // Default our speed to 10
    public float rotationSpeed = 10f;



    // Update is called once per frame
    void Update()
    {
        // Rotate the object around its transform by our rotation vector, our speed, and adjust by Time.deltaTime.

     if(Time.frameCount % 2 == 0)
        {
            // Runs on even frames only, using one frame's deltaTime, so the effective speed is
            // about half of rotation times rotationSpeed.
            this.transform.Rotate(rotation * rotationSpeed * Time.deltaTime);
        }

    }
}
