/*
 * Fills the stage-select pages with each stage's number and medal covers, reading the saved medal
 * count for the current world when the panel is enabled or one stage is refreshed. Stage index i
 * sits on page i/9+1 at child i%9.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class stageSelectPanel : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	void OnEnable(){
		SetInfo ();
	}
	// Update is called once per frame
	void Update () {
	
	}
	public void SetInfo(){
		for (int j = 0; j < 11; j++) {
			for (int i = 0; i < 9; i++) {
				// Stages run 0 to 98 across 11 pages of 9; page j slot i is stage j*9+i.
				int medals = PPSerialization.intLoad ("Medal" + UserInformation.nowWorld.ToString () + "-" + (j*9+i).ToString ());
				GameObject star = this.transform.Find ("ScrollView_Complete/ScrollView/Page_" + (j+1).ToString ()).gameObject.transform.GetChild (i).gameObject;
				star.name = (j*9+i).ToString ();
				star.transform.Find ("Text").gameObject.GetComponent<Text> ().text = (j*9+i + 1).ToString ();
				for (int z = 0; z < 3; z++) {
					// A medal count of 2 hides cover1 and cover2 and shows cover3; a count of 0
					// shows all three.
					if (medals > z) {
						star.transform.Find ("cover" + (z + 1).ToString ()).gameObject.SetActive (false);
					} else {
						star.transform.Find ("cover" + (z + 1).ToString ()).gameObject.SetActive (true);
					}
				}
			}
		}
	}
	public void SetInfo(int who){
		// For who 20 this is Page_3, child 2, labelled 21.
		GameObject star = this.transform.Find ("ScrollView_Complete/ScrollView/Page_" + (who/9+1).ToString ()).gameObject.transform.GetChild (who%9).gameObject;
		star.name = who.ToString ();
		star.transform.Find ("Text").gameObject.GetComponent<Text> ().text = (who + 1).ToString ();
		for (int i = 0; i < 3; i++) {
			int medals = PPSerialization.intLoad ("Medal" + UserInformation.nowWorld.ToString () + "-" + who.ToString ());
			if (medals > i) {
				star.transform.Find ("cover" + (i + 1).ToString ()).gameObject.SetActive (false);
			} else {
				star.transform.Find ("cover" + (i + 1).ToString()).gameObject.SetActive (true);
			}
		}
	}
}
