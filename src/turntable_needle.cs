using UnityEngine;

public class turntable_needle : MonoBehaviour {

    public GameObject turntable;
    Rigidbody rb;
    Animator anim;

	// Use this for initialization
	void Start () {
        // turntable must be assigned before Start; its Rigidbody and this object's Animator are
        // cached once here.
        rb = turntable.GetComponent<Rigidbody>();
        anim = GetComponent<Animator>();
	}
	
	// Update is called once per frame
	void Update () {
        
    
	}

}
