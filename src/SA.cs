/*
 * Opens a box on request: inside child "catbox", it hides child 0 and releases children 1–5,
 * pushing each one away along its local position.
 */
using UnityEngine;

public class SA : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {

    }

    public void SA1_OpenBox()
    {
        var parent = transform.Find("catbox").gameObject;
        parent.transform.GetChild(0).gameObject.SetActive(false);
        for (int i = 0; i < 5; i++)
        {
            parent.transform.GetChild(i + 1).gameObject.SetActive(true);
            // Force scales with distance from the box centre: a piece at local (0,0.5,0) gets a
            // force of (0,1000,0).
            parent.transform.GetChild(i + 1).GetComponent<Rigidbody>().AddForce(parent.transform.GetChild(i + 1).localPosition * 2000.0f);
        }
    }
}
