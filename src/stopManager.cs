/*
 * Pauses the stage by showing the stop panel and clearing StageMaker.RealStart, and resumes it
 * after a three-second wait during which the button is hidden and the timer shown.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class stopManager : MonoBehaviour {
	public GameObject stopPanel;
	public StageMaker MySM;
	public GameObject button;
	public Text timer;
	public Text info;
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	public void StopGame(){
		stopPanel.SetActive (true);
		MySM.RealStart = false;
	}
	public void restartGame(){
		StartCoroutine(delayedStart ());
	}
	IEnumerator delayedStart(){
		button.SetActive (false);
		timer.gameObject.SetActive (true);
		yield return new WaitForSeconds (3f);
		button.SetActive (true);
		timer.gameObject.SetActive (false);
		stopPanel.SetActive (false);
		MySM.RealStart = true;
	}
}
