using UnityEngine;

public class Rotator : MonoBehaviour
{
    // Create a vector for our speed. We'll adjust the speed in the inspector.
    public Vector3 rotation;
    public bool randomStartRotation;

    // Default our speed to 10
    public float rotationSpeed = 10f;

    void Start()
    {
        Create();
    }

    private void Create()
    {
        if (randomStartRotation)
        {
            // Random.Range with ints excludes the upper bound, so each axis gets -40 to 39
            // degrees.
            this.transform.Rotate(new Vector3(Random.Range(-40, 40), Random.Range(-40, 40), Random.Range(-40, 40)));
        }
    }


    // Update is called once per frame
    void Update()
    {
        // Rotate the object around its transform by our rotation vector, our speed, and adjust by Time.deltaTime.

        this.transform.Rotate(rotation * rotationSpeed * Time.deltaTime);





    }
}
