using UnityEngine;

/// <summary>
/// Bobs the object between heights 4 and 30 at a random speed.
/// </summary>
public class Floater : MonoBehaviour
{

    private int maximumHeight = 30, minimumHeight = 4;
    private int direction = 1, speed = 5;

    // Start is called before the first frame update
    void Start()
    {
        // Int Range excludes the upper bound, giving -1 or 0; 0 becomes 1 so both directions are
        // equally likely.
        direction = Random.Range(-1, 1);

        if (direction == 0)
        {
            direction = 1;
        }

        // Speed is 2 to 6 units per second.
        speed = Random.Range(2, 7);

    }

    // Update is called once per frame
    void Update()
    {
        transform.Translate(new Vector3(0, speed * direction * Time.deltaTime, 0));

        if (transform.localPosition.y > maximumHeight)
        {
            direction = -1;
        }
        else if (transform.localPosition.y < minimumHeight)
        {
            direction = 1;
        }


    }
}
