// Stand-in for the ad service (not its SDK): there are no ads here, so showing an interstitial
// only prints that one was shown.
using UnityEngine;

public class AdmobManager : MonoBehaviour {
	public void ShowInterstitialAd(){
		Engine.Print ("ad: interstitial shown");
	}
}
