using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One page of the world scroll: its 12 StageButton children show stages pageNumber*12+1 onward,
/// refreshed on enable and whenever pageNumber changes.
/// </summary>
public class pageScript : MonoBehaviour {
	public int pageNumber;
	int shownPage = -1;

	void OnEnable(){
		ShowPage ();
	}
	void Update(){
		if (pageNumber != shownPage) {
			ShowPage ();
		}
	}
	void ShowPage(){
		shownPage = pageNumber;
		for (int i = 0; i < 12; i++) {
			int stage = pageNumber * 12 + i + 1;
			Transform button = transform.GetChild (i);
			button.Find ("btn/Text").GetComponent<Text> ().text = stage.ToString ();
			button.GetComponent<StageButton> ().onen (stage);
		}
	}
}
