using UnityEngine;

/// <summary>
/// Empty behaviour; attaching it has no effect on the object.
/// </summary>
public class follow_maincam : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
}
