/*
 * Drives a countdown bar with three star markers. SetPositions resets the bar and places the
 * markers when the object is enabled. Each frame while the StageMaker has started, ChangeSlider
 * drains the bar and reveals one cover as each star threshold passes.
 */
using UnityEngine;
using UnityEngine.UI;

public class starSlider : MonoBehaviour {
	public float totalTime;
	public float timeLeft;
	public float star1Time;
	public float star2Time;
	public float star3Time;
	public int state;
	public GameObject star1;
	public GameObject star2;
	public GameObject star3;
	public GameObject slider;
	public GameObject cover1;
	public GameObject cover2;
	public GameObject cover3;
	public StageMaker mySM;
	void OnEnable(){
		SetPositions ();
	}
	
	// Update is called once per frame
	void Update () {
		if (mySM.RealStart) {
			ChangeSlider ();
		}
	}
	public void SetPositions(){
		star1Time = totalTime;
		slider.GetComponent<Image> ().fillAmount = 1f;
		// x runs from 20 at time 0 to -20 at totalTime; star3Time 10 of totalTime 40 gives x 10.
		star1.transform.localPosition = new Vector2(star3Time / totalTime * -40f + 20f,3.53167f);
		star2.transform.localPosition = new Vector2(star2Time / totalTime * -40f + 20f,3.53167f);
		star3.transform.localPosition = new Vector2(star1Time / totalTime * -40f + 20f,3.53167f);
		state = 3;
		timeLeft = totalTime;
		cover2.SetActive (false);
		cover1.SetActive (false);
		cover3.SetActive (false);
	}
	public void ChangeSlider(){
		timeLeft -= Time.deltaTime;
		slider.GetComponent<Image> ().fillAmount = timeLeft/totalTime;
		// state steps 3, 2, 1, 0, so at most one cover appears per frame and they appear in order.
		if (state == 3 & totalTime-timeLeft > star3Time ) {
			state--;
			cover1.SetActive (true);
		} else if (state == 2 & totalTime-timeLeft > star2Time) {
			state--;
			cover2.SetActive (true);
		} else if (state == 1 & totalTime-timeLeft > star1Time) {
			state--;
			cover3.SetActive (true);
		}
	}
}
