using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Counts down from maxTime in seconds and shows whole seconds in the Text on this object.
/// </summary>
public class timer : MonoBehaviour {

    Text time;
    public float maxTime;
    float timeleft;

	// Use this for initialization
	void OnEnable () {
        time = GetComponent<Text>();
        // Reset on every enable, so re-enabling restarts the count.
        timeleft = maxTime;
    }
	
	// Update is called once per frame
	void Update () {
        timeleft -= Time.deltaTime;

        // Rounds to the nearest whole number: 9.6 left shows "10". The count keeps falling below
        // zero.
        time.text = Mathf.RoundToInt(timeleft).ToString();
    }
}
