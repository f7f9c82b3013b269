/*
 * Hides its own object on the second Update after Start, leaving it active for one frame.
 */
using UnityEngine;

public class editGroup : MonoBehaviour {
	private int wait;
	void Start () {
		wait = 0;
	}
	void Update () {
		if (wait == 0)
		{
			wait++;
		}
		else if (wait == 1)
		{
			gameObject.SetActive(false);
			wait++;
		}
	}
}
