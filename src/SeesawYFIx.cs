using UnityEngine;

public class SeesawYFIx : MonoBehaviour
{

    HingeJoint hj;
    Rigidbody rb;
    float AnchorXRecord;

    // Use this for initialization
    void Start()
    {
        hj = GetComponent<HingeJoint>();
        rb = GetComponent<Rigidbody>();
    }

    // Update is called once per frame
    void Update()
    {
        // A constant upward force of 1 every frame, so its total effect depends on frame rate.
        rb.AddForce(new Vector3(0, 1, 0));
        if (hj.anchor.x != AnchorXRecord)
        {
            AnchorXRecord = hj.anchor.x;
        }
    }
}
