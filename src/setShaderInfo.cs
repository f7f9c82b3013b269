using UnityEngine;

/// <summary>
/// Empty behaviour; attaching it has no effect.
/// </summary>
public class setShaderInfo : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
    }

}
