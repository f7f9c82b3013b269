/*
 * Waits five frames after Start, then sets the Animator's "timer" bool to true so the animation
 * controller can move on.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UIAlphaForText : MonoBehaviour {
    private int timer;

	// Use this for initialization
	void Start ()
    {
        StartCoroutine(WaitAndPull());
    }

    private IEnumerator WaitAndPull()
    {
        for(int i=0; i<5; i++)
        {
            yield return null;
        }
        GetComponent<Animator>().SetBool("timer",true);
    }
}
