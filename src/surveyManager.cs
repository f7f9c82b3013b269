/*
 * Collects play statistics in PlayerPrefs through PPSerialization and can copy them to the
 * clipboard as text. Awake restores the stored timers and counts one more session per launch.
 * Update accumulates play and ad time while the menu state is "play" and saves them once when it
 * leaves. The pause and focus callbacks count a return after more than three minutes away as a new
 * session, and exportstring reads the per-stage and per-session keys back into comma-separated
 * sections.
 */
using UnityEngine;
using System;

public class surveyManager: MonoBehaviour{
	/// <summary>
	/// Static fields are shared by every instance and keep their values across scene loads within
	/// one run.
	/// </summary>
	public static float playTime = 0f;
	public static float AdTimer = 0f;
	public static int TimesOpened = 0;
	public static float exitTime = 0f;
	public static float comebackTime = 0f;
	public static bool isPaused = false;
	public StageMaker mySM;
	/// <summary>
	/// Set after the save on leaving play, so that save happens once per stay outside play.
	/// </summary>
	bool done = false;
	void Awake(){
		if (PlayerPrefs.HasKey ("AdTimer")) {
			AdTimer = (float)PPSerialization.Load ("AdTimer");
		} else {
			AdTimer = 0f;
			PPSerialization.Save ("AdTimer", AdTimer);
		}
		if (PlayerPrefs.HasKey ("exitTime")) {
			exitTime = (float)PPSerialization.Load ("exitTime");
		} else {
			exitTime = 0f;
			PPSerialization.Save ("exitTime", exitTime);
		}
		if (PlayerPrefs.HasKey ("comebackTime")) {
			comebackTime = (float)PPSerialization.Load ("comebackTime");
		} else {
			comebackTime = 0f;
			PPSerialization.Save ("comebackTime", comebackTime);
		}
		if (PlayerPrefs.HasKey ("isPaused")) {
			isPaused = (bool)PPSerialization.Load ("isPaused");
		} else {
			isPaused = false;
			PPSerialization.Save ("isPaused", isPaused);
		}

		// The new TimesOpened is the current session number; play time for it is saved under
		// playTime plus this number.
		TimesOpened = PPSerialization.intLoad ("TimesOpened");
		TimesOpened++;
		PPSerialization.Save ("TimesOpened", TimesOpened);
		// isPaused is cleared after loading, so the first focus after a fresh launch does not
		// count as a return from pause.
		isPaused = false;
		PPSerialization.Save ("isPaused", isPaused);
	}
	public void ShowInfo(){
	}
	// Update is called once per frame
	void Update () {
		if (MainMenuVariables.MenuState == "play") {
			AddPlayTime ();
			done = false;
		} else if (!done) {
			done = true;
			PPSerialization.Save ("playTime" + TimesOpened.ToString (), playTime);
			PPSerialization.Save ("AdTimer", AdTimer);
		}
	}
	public void AddPlayTime(){
		playTime += Time.deltaTime;
		AdTimer += Time.deltaTime;
	}
	public void PlayedPlus(){
		
	}
	void OnApplicationFocus(bool hasFocus){
		if (isPaused) {
			comebackTime = 0f;
			comebackTime += 3600 * DateTime.Now.Hour;
			comebackTime += 60 * DateTime.Now.Minute;
			comebackTime += DateTime.Now.Second;
			// Times are seconds since midnight; leaving at 10:00:00 gives 36000 and returning at
			// 10:03:01 gives 36181, a gap of 181, which counts as a new session.
			if (comebackTime - exitTime > 180f) {
				TimesOpened = PPSerialization.intLoad ("TimesOpened");
				TimesOpened++;
				PPSerialization.Save ("TimesOpened", TimesOpened);
			}
		}
		isPaused = false;
		PPSerialization.Save ("isPaused", isPaused);
	}
	void OnApplicationPause(bool pauseStatus){
		// Only leaving sets the exit time; the call on coming back must not overwrite it.
		if (!pauseStatus) {
			return;
		}
		// Stored as seconds since midnight so OnApplicationFocus can compare it with comebackTime.
		exitTime = 0f;
		exitTime += 3600 * DateTime.Now.Hour;
		exitTime += 60 * DateTime.Now.Minute;
		exitTime += DateTime.Now.Second;
		isPaused = true;
		PPSerialization.Save ("isPaused", isPaused);
		PPSerialization.Save ("exitTime", exitTime);
	}
	/// <summary>
	/// kind 0 exports per-stage data for 300 stages across three worlds; any other value exports
	/// per-session data. Sections start with "*,name" and values are comma separated.
	/// </summary>
	public void exportstring(int kind){
		string output = string.Empty;
		if (kind == 0) {
			output += "*,star";
			for (int i = 0; i < 300; i++) {
				// Index i maps to world i/100 and stage i%100; i 215 reads Medal2-15.
				output += "," + PPSerialization.intLoad ("Medal" + (i / 100).ToString () + "-" + (i % 100).ToString ());		// STAR
			}
			// Each section is closed with a comma, so the text reads like
			// *,star,3,0,...,*,playone,...; the final section has none.
			output += ",";
			output += "*,playone";
			for (int i = 0; i < 300; i++) {
				// Missing keys are written as 0 so the section keeps 300 entries in stage order.
				string temp = "0";
				if (PlayerPrefs.HasKey ("playone" + i.ToString ())) {
					temp = ((int)PPSerialization.Load ("playone" + i.ToString ())).ToString ();
				}
				output += "," + temp;
			}
			output += ",";
			output += "*,playthree";
			for (int i = 0; i < 300; i++) {
				string temp = "0";
				if (PlayerPrefs.HasKey ("playthree" + i.ToString ())) {
					temp = ((int)PPSerialization.Load ("playthree" + i.ToString ())).ToString ();
				}
				output += "," + temp;
			}
			output += ",";
			output += "*,CpsRecord";
			for (int i = 0; i < 300; i++) {
				float temp = 0f;
				if (PlayerPrefs.HasKey ("CpsRecord" + (i / 100).ToString () + "-" + (i % 100).ToString ())) {
					temp = (float)PPSerialization.Load ("CpsRecord" + (i / 100).ToString () + "-" + (i % 100).ToString ());
				}
				output += "," + temp.ToString ();
			}
			output += ",";
			output += "*,cpsdelta";
			for (int i = 0; i < 300; i++) {
				float temp = PPSerialization.floatLoad ("AdjConst" + (i / 100).ToString () + "-" + (i % 100).ToString ());
				// Stored as a fraction and exported as a rounded percentage: 0.237 becomes 24.
				output += "," + Mathf.RoundToInt(100f * temp).ToString ();

			}
			output += ",";
			output += "*,InfScore";
			for (int i = 0; i < 300; i++) {
				float temp = PPSerialization.intLoad ("InfScore" + i.ToString ());
				output += "," + temp.ToString ();

			}
		} else {
			output += "*,playTime";
			// Only the first 100 sessions' play time is exported; sessions are numbered from 1.
			for (int i = 1; i <= 100; i++) {
				float temp = PPSerialization.floatLoad ("playTime" + i.ToString ());
				output += "," + Mathf.RoundToInt(temp).ToString ();

			}
			output += ",";
			// Read once so every session section has the same length.
			int sessions = PPSerialization.intLoad ("TimesOpened");
			output += "*,AdCount";
			// Session sections run from 1 up to the current TimesOpened, so their length grows with
			// launches.
			for (int i = 1; i <= sessions; i++) {
				int a = PPSerialization.intLoad ("AdCount" + (i).ToString ());
				output += "," + a.ToString ();
			}
			output += ",";
			output += "*,LastState";
			for (int i = 1; i <= sessions; i++) {
				// Sessions without a stored LastState are written as N.
				string temp = "N";
				if (PlayerPrefs.HasKey ("LastState" + i.ToString ())) {
					temp = (string)PPSerialization.Load ("LastState" + i.ToString ());
 				}
				output += "," + temp;
			}
			output += ",";
			output += "*,InfCount";
			for (int i = 1; i <= sessions; i++) {
				int b = PPSerialization.intLoad ("InfCount" + (i).ToString ());
				output += "," + b;
			}
			output += ",";
			output += "*,WarpAdStart";
			for (int i = 1; i <= sessions; i++) {
				int b = PPSerialization.intLoad ("WarpAdStart" + (i).ToString ());
				output += "," + b;
			}
		}
		// The finished text replaces the clipboard contents.
		UniPasteBoard.SetClipBoardString (output);
	}
}
