using UnityEngine;

/// <summary>
/// Has no behaviour in its methods.
/// </summary>
public class GhostController : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {



    }
}
