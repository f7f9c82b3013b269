/*
 * Runs the stage-based tapping game. Stage data arrives as integer codes in AnswerSheet. MakeTile
 * turns each code into pooled or freshly spawned tiles and obstacles, and appends both the
 * expected input for each code to BoolSheet and the cell the player will stand on to tileList.
 * Each frame, input from the arrow keys, Jkey, Spacekey or AutoAnswer reaches AnswerJudge, which
 * compares it with the head of BoolSheet: a match plays the code's action in RightAnswerFor2 and
 * drops the heads of the lists, while a miss flings the player with physics and schedules the
 * game-over. A life gauge drains at a target inputs-per-second rate and refills per correct input;
 * it sets how far the water sits below the player, and sinking under it ends the run. Stage clears
 * store times, medals and progress in preferences, and retry must run after PrepareGO because it
 * resets and draws from the pools PrepareGO creates.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class StageMaker : MonoBehaviour {
	/// <summary>
	/// Compared by reference with a hit obstacle's shared mesh in world 3 to count cactus kills.
	/// </summary>
	public Mesh cactusmesh;
	public GameObject Preview;
	/// <summary>
	/// Created once from the world's ending prefab on the final stage and re-enabled on later runs;
	/// resetVariables hides it and zzzHomeButton destroys it, so the next final stage instantiates
	/// it again.
	/// </summary>
	GameObject endingBlock;
	/// <summary>
	/// Set when the final stage's end code is built; it stops MakeTile from building further and
	/// routes the clear to the ending animation.
	/// </summary>
	bool endingBlockmade;
	/// <summary>
	/// True only for world 100: codes come from ChangeMode instead of stage files, score counts
	/// steps and the drain rate follows InfinityCPS.
	/// </summary>
	public bool infinitymode;
	public int worldNumber;
	public List<GameObject> playerList;
	public GameObject[] playerArray;
	public AdmobManager myAD;
	public GooglePlayManager myGOO;
	public ParticleSystem fin;
	public string themename;
	public int themeType = 0;
	public Option option;
	public SoundManager mySound;
	public followPlayer myCamS;
	/// <summary>
	/// Codes still to be played; index 0 is the code the next input is judged against, and every
	/// built entry has a BoolSheet entry at the same index.
	/// </summary>
	public List<int> AnswerSheet;
	/// <summary>
	/// Where MakeTile places the next piece; most pieces advance it by positionAdder.
	/// </summary>
	public Vector3 lastPosition = Vector3.zero;
	/// <summary>
	/// One step along the path: 0.5 on x (or on z once turned) plus option.hps upward, so plain
	/// tiles climb like stairs.
	/// </summary>
	public Vector3 positionAdder;
	public GameObject player;
	/// <summary>
	/// Expected input for each built code: true for the Left arrow or Spacekey input, false for
	/// Right arrow or Jkey. MakeTile appends to it and AnswerJudge removes from the front.
	/// </summary>
	public List<bool> BoolSheet;
	public int score = 0;
	public GameObject nowTile;
	/// <summary>
	/// Positions the player is moved to, in order; MakeTile keeps up to 35 queued, and MovePlayer
	/// and a few RightAnswerFor2 cases consume the head.
	/// </summary>
	public List<Vector3> tileList;
	public bool turned = false;
	public bool playerTurned = false;
	/// <summary>
	/// Obstacles in path order; RightAnswerFor2 and the failure branch of AnswerJudge act on index
	/// 0, so entries must be pushed in the order they will be met.
	/// </summary>
	public List<GameObject> obstacleList;
	/// <summary>
	/// Consumed by code 103 and triggered five codes ahead by ActionOnStep.
	/// </summary>
	public List<GameObject> PopobstacleList;
	/// <summary>
	/// Per-world index of the stage to play, zero-based (shown to the player as index + 1), for
	/// worlds 0 to 4.
	/// </summary>
	public int[] lastStage;
	float longdel = 1.5f;
	float shortdel = 1f;
	/// <summary>
	/// Derived from lifeGauge in each drain step as lifeGauge*6/11 - 12/11; lifeGauge 2 gives 0 and
	/// 7.5 gives 3.
	/// </summary>
	public float life = 0;
	public int maxStage;
	/// <summary>
	/// Target input rate for each of the 100 stages, interpolated in retry from the world's rate
	/// points.
	/// </summary>
	public List<float> ClickPerSec;
	public List<QueClass> queList;
	/// <summary>
	/// Index of the last stage whose codes AddAnswers has appended; retry starts it at lastStage -
	/// 1 so the first load is the current stage.
	/// </summary>
	int loadedStage;
	public float lifeMAX;
	public float lifeMIN;
	/// <summary>
	/// (score, rate) points for infinity mode, interpolated by moveWaterInf.
	/// </summary>
	List<Vector2> InfinityCPS;
	/// <summary>
	/// Best time for the current stage, or 9999 when none is saved, so any real time counts as
	/// below it.
	/// </summary>
	public float TimeRecord;
	public float GameTime;
	public List<int> AnswerSheetLength;
	public GameObject ScoremodePanel;
	/// <summary>
	/// Smoothed measure of recent input speed in roughly 0 to 1, updated by cpsPowerUpdate and used
	/// to scale failure fling velocities.
	/// </summary>
	float cpsPower = 0;
	/// <summary>
	/// Number shown on the next placed flag, minus one; PutFlag increments it before displaying.
	/// </summary>
	int flagcount = 0;
	public GameObject[] tutoPanel;
	public GameObject warpPopup;
	public Text warpText;
	public GameObject mylight;
	public Text recordText;
	public GameObject recordPanel;
	/// <summary>
	/// Index in AnswerSheet of the next code MakeTile will build; AnswerJudge decrements it
	/// whenever it drops the head, so it stays aligned.
	/// </summary>
	public int lastIdx;
	/// <summary>
	/// Spawned clouds, oldest first; MakeCloudNew trims it to 60.
	/// </summary>
	List<GameObject> CloudList = new List<GameObject>();

	/// <summary>
	/// Appends the codes of every stage after loadedStage up to min(99, k) and records each stage's
	/// length. From retry with lastStage 3, loadedStage is 2 and k is 7, so stages 3 to 7 (five
	/// stages) load. MakeTile later calls it with loadedStage + 1 to add one stage per finished
	/// stage. Stage children are found by the zero-based name world-stage, so stage 99 is the last
	/// that can load.
	/// </summary>
	void AddAnswers(int k){
		int maxAnswer = Mathf.Min (99, k);
		while(loadedStage < maxAnswer){
			var load = Resources.Load<GameObject>("MapData/mapdata"+worldNumber.ToString()).transform.Find(worldNumber.ToString()+"-"+(loadedStage+1).ToString()).GetComponent<MapData>();
			var currentSheet = new List<int>(load.AnswerSheet);
			// AnswerSheetLength gets one entry per stage, holding the length of its sheet, so its
			// head stays the current stage's length while stages are cleared.
			AnswerSheetLength.Add(currentSheet.Count);
			for(int i=0;i<currentSheet.Count;i++){
				AnswerSheet.Add(currentSheet[i]);
			}
			loadedStage++;
		}
	}

	/// <summary>
	/// Infinity-mode feed: asks ChangeMode for the codes covering scores from the current score to
	/// score + k and appends them to AnswerSheet.
	/// </summary>
	void AddAnswers1(int k){
		int newscore = score + k;
		List<int> newAnswerSheet = GetComponent<ChangeMode> ().SetValueNBuildMap (score, newscore);
		foreach (int ans in newAnswerSheet) {
			AnswerSheet.Add (ans);
		}
	}

	/// <summary>
	/// Shows tutorial k once and marks it seen in UserInformation.tutorial; the flags reach
	/// preferences on the next stage clear. Callers pass the inverse of the next expected input.
	/// When the next input is the Right/J step, the first panel shows and RealStart is cleared,
	/// which pauses the clock and drain until the next Right arrow, Jkey or Spacekey. Otherwise the
	/// second panel shows and play keeps running.
	/// </summary>
	void ShowTutoPanel(bool right, int k){
		if(!UserInformation.tutorial[k]){
			if(right){
				RealStart = false;
				tutoPanel[0].SetActive(true);
			}else{
				RealStart = true;
				tutoPanel[1].SetActive(true);
			}
			UserInformation.tutorial[k] = true;
		}
	}
		
	/// <summary>
	/// Outside infinity mode, offers the first tutorial for the current head of the sheet.
	/// </summary>
	public void ShowWarp(){
		if(UserInformation.nowWorld == 100){
			return;
		}
		ShowTutoPanel(!BoolSheet[0],0);
	}

	/// <summary>
	/// Counts a warp start under this session's WarpAdStart key, then warps after a fixed 10 second
	/// wait.
	/// </summary>
	IEnumerator DelayedWarp(){
		int warpAdStarts = PPSerialization.intLoad ("WarpAdStart"+surveyManager.TimesOpened.ToString());
		PPSerialization.Save ("WarpAdStart"+surveyManager.TimesOpened.ToString(), warpAdStarts+1);
		yield return new WaitForSeconds (10f);
		warp ();
	}

	public void DelayedWarping(){
		StartCoroutine (DelayedWarp ());
	}

	public void warp(){
		warpPopup.SetActive (false);
		StartCoroutine (infinityWarp (200));
	}

	/// <summary>
	/// Auto-plays howmany steps with option.untouchable set, so every AnswerJudge call passes
	/// whatever the expected input. Each step waits max(1/120, 1/(3 + count)) seconds: 1/120 s
	/// while count is 117 or more, 1/10 s at count 7 and 1/4 s for the last step, so the run slows
	/// toward its end. Below ten remaining steps RealStart is cleared, stopping GameTime and the
	/// drain until the player's next input. Keys and touch return only after the last step.
	/// </summary>
	IEnumerator infinityWarp(int howmany){
		int count = howmany;
		RealStart = true;
		option.untouchable = true;
		while(count > 0){
			yield return new WaitForSeconds (Mathf.Max(1f / 120f, 1f / (3 + count)));
			AnswerJudge (true);
			count--;
			if(count < 10){
				RealStart = false;
			}
		}
		keys.SetActive (true);
		option.untouchable = false;
	}
		
	/// <summary>
	/// World selection: 999 is ignored; any other k becomes the current world and is saved. For
	/// worlds other than 100 the stage page is lastStage[k]/12, so stage 30 opens page 2.
	/// </summary>
	public void ZButoon(int k){
		if(k == 999){
			return;	
		}
		UserInformation.nowWorld = k;
		if(k != 100){
			WorldScroll.GetComponent<pageScript>().pageNumber = lastStage[k]/12;	
		}
		PPSerialization.Save("nowWorld",k);
	}

	/// <summary>
	/// Stores k as the stage to play in the current world, both in memory and in preferences.
	/// </summary>
	public void ZSTButoon(int k){
		PPSerialization.Save("lastStage"+UserInformation.nowWorld.ToString(),k);
		lastStage[UserInformation.nowWorld] = k;
	}
	
	/// <summary>
	/// Loads the saved stage index of worlds 0 to 4 and writes 0 for any world without a saved key;
	/// retry repeats the same load.
	/// </summary>
	void Awake(){
		lastStage = new int[5];
		for(int i=0;i<5;i++){
			if(PlayerPrefs.HasKey("lastStage"+i.ToString())){
				lastStage[i] = (int)PPSerialization.Load("lastStage"+i.ToString());
			}else{
				lastStage[i] = 0;
				PPSerialization.Save("lastStage"+i.ToString(),0);
			}
		}
	}

	/// <summary>
	/// PrepareGO must come first because retry resets and draws from the pools it creates; the
	/// light and particle maker are found by scene object name.
	/// </summary>
	void Start(){
		PrepareGO ();
		mylight = GameObject.Find ("Directional Light");
		PMPM = GameObject.Find ("ParticleMaker").GetComponent<ParticleMaker> ();
		retry ();
	}

	/// <summary>
	/// Swaps pools to the given world's folders; the _rnd variant is used for the same four folders
	/// PrepareGO fills with PrepareResources_array.
	/// </summary>
	public void RevolverWorldChange(int k){
		SheetRevolver.MMChange("world"+k.ToString()+"/oneTile");
		ThreeRevolver.MMChange("world"+k.ToString()+"/threeTile");
		LongRevolver.MMChange("world"+k.ToString()+"/longTile");
		LadderRevolver.MMChange("world"+k.ToString()+"/ladder");
		StoolRevolver.MMChange("world"+k.ToString()+"/stool");
		StoolBaseRevolver.MMChange("world"+k.ToString()+"/platformTile");
		ChickRevolver.MMChange_rnd("world"+k.ToString()+"/obstacle");
		DecoRevolver.MMChange_rnd("world"+k.ToString()+"/deco");
		DecoRevolver2.MMChange_rnd("world"+k.ToString()+"/deco2");
		DecoRevolver3.MMChange_rnd("world"+k.ToString()+"/deco3");
	}

	/// <summary>
	/// Rebuilds a run for UserInformation.nowWorld. The first call only marks the game as opened;
	/// later calls return the menu to its ready panels. It resets state, loads stage codes and
	/// per-stage target rates (or fills the infinity feed), recreates the player one step before
	/// the origin, lays six long tiles behind it, and builds the first flag and 35 tiles.
	/// </summary>
	public void retry(){
		myCSLR.WhenCharSelectOpen ();
		if (UserInformation.opened) {
			MainMenuVariables.MenuState = "ready";
			playPanel.SetActive(true);
			EndPanel.SetActive(false);
			clearPanel.SetActive(false);
		} else {
			UserInformation.opened = true;
		}
		lastStage = new int[5];
		for(int i=0;i<5;i++){
			if(PlayerPrefs.HasKey("lastStage"+i.ToString())){
				lastStage[i] = (int)PPSerialization.Load("lastStage"+i.ToString());
			}else{
				lastStage[i] = 0;
				PPSerialization.Save("lastStage"+i.ToString(),0);
			}
		}
		resetVariables ();
		int world = UserInformation.nowWorld;
		// Pools are switched only when the world differs from the one they were last loaded for;
		// worldNumber is updated right after.
		if (world != worldNumber) {
			RevolverWorldChange (world);
		}
		worldNumber = world;
		themeType = world;
		// For world 2 the light's active state is left as it is; every other world turns it on.
		if (world == 2) {
		} else {
			mylight.SetActive (true);
		}
		if (world == 100) {
			infinitymode = true;
			// Infinity attempts are counted per app session, under InfCount plus the session
			// number.
			PPSerialization.Save ("LastState" + surveyManager.TimesOpened.ToString (), "TryInf");
			int infCount = PPSerialization.intLoad ("InfCount" + surveyManager.TimesOpened.ToString ());
			PPSerialization.Save ("InfCount" + surveyManager.TimesOpened.ToString (), infCount + 1);
		} else {
			infinitymode = false;
			// The start flag shows the stage being loaded; PutFlag adds one before showing it.
			flagcount = lastStage [worldNumber];
			// The stage's map data tells whether it starts on the turned (z) axis; the player
			// faces the same way.
			MapData thismap = Resources.Load<GameObject> ("MapData/mapdata" + worldNumber.ToString ()).transform.Find (worldNumber.ToString () + "-" + lastStage [worldNumber].ToString ()).GetComponent<MapData> ();
			turned = thismap.turned;
			playerTurned = turned;
			PPSerialization.Save ("LastState" + surveyManager.TimesOpened.ToString (), "Try" + worldNumber.ToString () + "-" + lastStage [worldNumber].ToString ());
			// Per-stage rate offset and failure count, both kept by wateradj.
			AdjConst = PPSerialization.floatLoad ("AdjConst" + worldNumber.ToString () + "-" + lastStage [worldNumber].ToString ());
			TrialHistory = PPSerialization.intLoad ("TrialHistory" + worldNumber.ToString () + "-" + lastStage [worldNumber].ToString ());
			Debug.Log ("CPS DELTA OF THIS STAGE : " + AdjConst);
			Debug.Log ("YOU'VE TRIED THIS STAGE " + TrialHistory.ToString () + " TIMES");
			if (PlayerPrefs.HasKey ("TimeRecord" + worldNumber.ToString () + "-" + lastStage [worldNumber].ToString ())) {
				TimeRecord = (float)PPSerialization.Load ("TimeRecord" + worldNumber.ToString () + "-" + lastStage [worldNumber].ToString ());
			} else {
				TimeRecord = 9999;
			}
		}
		// The record panel shows only for stages cleared before (bestStage at or past the current
		// one); the time is rounded to two decimals, so 12.347 s shows as 12.35.
		if (!infinitymode && UserInformation.bestStage [UserInformation.nowWorld] >= lastStage [UserInformation.nowWorld]) {
			recordText.text = TextManager.record+"\n"+(Mathf.RoundToInt (TimeRecord * 100) / 100f).ToString () + " "+TextManager.sec;
			recordPanel.SetActive (true);
		} else {
			recordText.text = string.Empty;
			recordPanel.SetActive (false);
		}
		score = 0;
		// Infinity drain rates: 3.5 inputs per second at score 0, rising to 11 at score 1000.
		InfinityCPS = new List<Vector2>(){
			new Vector2(0f, 3.5f),
			new Vector2(250f, 5.5f),
			new Vector2(500f, 8),
			new Vector2(800f, 10),
			new Vector2(1000f, 11),
		};
		// Plain tiles step 0.5 forward and option.hps up; a turned stage steps along z from the
		// start.
		positionAdder = new Vector3 (0.5f, option.hps, 0);
		if (turned) {
			positionAdder = new Vector3 (0, option.hps, 0.5f);	
		}
		lastPosition = Vector3.zero;

		ChoosePlayer ();
		myCamS.findPlayerForGame ();
		myCamS.player = player;
		// Water returns to y -2 and the life gauge refills for the new run.
		water.transform.position = new Vector3 (0, -2, 0);
		lifeGauge = maxLife;
		if (!infinitymode) {
			// loadedStage is set one below the current stage, so AddAnswers(loadedStage + 5)
			// appends five stages starting with the current one.
			loadedStage = lastStage [worldNumber] - 1;
			lastIdx = 0;

			obstacleList.Clear ();
			tileList.Clear ();
			BoolSheet.Clear ();
			AnswerSheet.Clear ();
			AddAnswers (loadedStage + 5);
			// Builds ClickPerSec piecewise-linearly from the world's (stage, rate) points. ci is
			// the last point whose x is not above i, and the rate is interpolated toward the next
			// point. With points (0, 2) and (10, 4), stage 5 gets 3 and every stage from 10 on
			// gets 4. Stages before the first point get its rate, because Mathf.Lerp clamps t at
			// 0.
			var holder = new List<Vector2>(Resources.Load<GameObject> ("MapData/World" + worldNumber.ToString ()).GetComponent<MapData> ().cps);
			maxStage = 100;
			ClickPerSec = new List<float>();
			for (int i = 0; i < maxStage; i++) {
				float cur = 0f;
				int ci = 0;
				for (int l = 0; l < holder.Count; l++) {
					if (holder [l].x <= i) {
						ci = l;
					}
				}
				if (ci == holder.Count - 1) {
					cur = holder [ci].y;
				} else {
					cur = Mathf.Lerp (holder [ci].y, holder [ci + 1].y, (i - holder [ci].x) / (holder [ci + 1].x - holder [ci].x));
				}
				ClickPerSec.Add (cur);
			}
		} else {
			AnswerSheet.Clear ();
			// Infinity mode begins with 700 steps' worth of codes.
			AddAnswers1 (100 * 7);
		}
		// The player starts one step behind the first tile, since lastPosition is still the
		// origin.
		player.transform.position = lastPosition - positionAdder;
		if (!playerTurned) {
			player.transform.eulerAngles = new Vector3 (0, 0, 0);
		} else {
			player.transform.eulerAngles = new Vector3 (0, -90, 0);
		}

		// Six long tiles at y -0.25 run back from the start, 0.5 apart along the starting axis;
		// infinity always starts on x because resetVariables cleared turned.
		if (!infinitymode) {
			if (turned) {
				for (int i = 0; i < 6; i++) {
					LongRevolver.Revolving (new Vector3 (0f, -0.25f, -0.5f - 0.5f * i), new Vector3 (0, -90, 0));
				}
			} else {
				for (int i = 0; i < 6; i++) {
					LongRevolver.Revolving (new Vector3 (-0.5f - 0.5f * i, -0.25f, 0), new Vector3 (0, 0, 0));		
				}
			}
		} else {
			for (int i = 0; i < 6; i++) {
				LongRevolver.Revolving (new Vector3 (-0.5f - 0.5f * i, -0.25f, 0), new Vector3 (0, 0, 0));		
			}
		}
		// The first flag shows lastStage + 1, because flagcount was set to lastStage and PutFlag
		// adds one.
		PutFlag (player.transform.position, player.transform.eulerAngles);
		// Fills tileList to 35 entries, or until the final stage's ending block is made.
		MakeTile (35); 
		if (option.autoClick) {
			StartCoroutine (AutoAnswer ());	
		}
		queList = new List<QueClass> ();
		// Sound is enabled on the first ten obstacles tagged Object; AnswerJudge repeats this
		// after each correct input, so the window moves with the player.
		for(int i=0;i<Mathf.Min(obstacleList.Count,10);i++){
			if(obstacleList[i].tag == "Object"){
				obstacleList[i].transform.GetChild(0).GetComponent<FXspeaker>().makesound = true;
			}
		}
	}

	/// <summary>
	/// Returns true when a uniform draw from 0 to 1 falls below k, so k is the chance of true.
	/// </summary>
	bool CoinToss(float k){
		bool rr = false;
		if (Random.Range (0f, 1f) < k) {
			rr = true;
		}
		return rr;
	}

	/// <summary>
	/// Places a pooled flag and shows flagcount as two digits: the children under 0 hold the tens
	/// digit and those under 1 the ones digit, with one child enabled in each. After the increment,
	/// flagcount 23 enables 0/2 and 1/3.
	/// </summary>
	public void PutFlag(Vector3 pos, Vector3 rot){
		FlagRevolver.Revolving (pos, rot, out tempobst);
		flagcount++;
		for (int i = 0; i < 10; i++) {
			if (flagcount / 10 == i) {
				tempobst.transform.Find("0/"+i.ToString ()).gameObject.SetActive (true);
			} else {
				tempobst.transform.Find("0/"+i.ToString ()).gameObject.SetActive (false);
			}
		}
		for (int i = 0; i < 10; i++) {
			if (flagcount % 10 == i) {
				tempobst.transform.Find("1/"+i.ToString ()).gameObject.SetActive (true);
			} else {
				tempobst.transform.Find("1/"+i.ToString ()).gameObject.SetActive (false);
			}
		}
	}

	/// <summary>
	/// Lays side decoration beside the path at zeropoint. decocount drops on every call and
	/// decoration is placed only when it is negative, so a large piece that sets it to 1 or 2
	/// blocks the next one or two calls. id is not read.
	/// </summary>
	public void DecoTile(Vector3 zeropoint, int id){
		decocount--;
		// The decoration row stays at one height while the path climbs and is raised only once the
		// path is 1.75 above it: with lastPosition.y 3 and a row at 1, 1 <= 1.25, so the row jumps
		// to 2.
		if(decoTileHeight <= lastPosition.y - 1.75f){
			decoTileHeight = lastPosition.y - 1f;			
		}
		int caseval = 0;
		// Stage mode only: a 3% chance of the three-tile piece and 5% of the two-tile piece, with
		// the second draw overriding the first.
		if (!infinitymode) {
			if (CoinToss (0.03f)) {
				caseval = 3;
			}
			if (CoinToss (0.05f)) {
				caseval = 2;	
			}
		}
		// roff is the sideways offset from the path and bmove how far back the piece starts.
		float roff = 2f;
		float bmove = 1f;
		// The non-short-circuit & evaluates both sides, so a random draw is consumed on every call
		// even while decocount blocks placement.
		if (CoinToss (1f) & decocount < 0) {
			Vector3 rotst = new Vector3 (0, 0, 0);
			if (turned) {
				rotst = new Vector3 (0f, -90, 0);
				ThreeRevolver.Revolving (new Vector3 (zeropoint.x - bmove - 0.5f, decoTileHeight, zeropoint.z + roff), rotst);
				if (caseval == 3) {
					ThreeRevolver.Revolving (new Vector3 (zeropoint.x - bmove - 0.5f, decoTileHeight, zeropoint.z + 0.5f + roff), rotst);
					ThreeRevolver.Revolving (new Vector3 (zeropoint.x - bmove - 0.5f, decoTileHeight, zeropoint.z + 1f + roff), rotst);
					DecoRevolver3.Revolving (new Vector3 (zeropoint.x - bmove - 0.5f, decoTileHeight, zeropoint.z + roff + 0.5f));
					decocount = 2;
				} else if (caseval == 2) {
					ThreeRevolver.Revolving (new Vector3 (zeropoint.x - bmove - 0.5f, decoTileHeight, zeropoint.z + 0.5f + roff), rotst);
					DecoRevolver2.Revolving (new Vector3 (zeropoint.x - bmove - 0.25f, decoTileHeight, zeropoint.z + roff + 0.25f));
					decocount = 1;
				} else {
					DecoRevolver.Revolving (new Vector3 (zeropoint.x - bmove, decoTileHeight, zeropoint.z + roff));
					DecoRevolver.Revolving (new Vector3 (zeropoint.x - bmove - 0.5f, decoTileHeight, zeropoint.z + roff));
					DecoRevolver.Revolving (new Vector3 (zeropoint.x - bmove - 1f, decoTileHeight, zeropoint.z + roff));
				}
			} else {
				ThreeRevolver.Revolving (new Vector3 (zeropoint.x + roff, decoTileHeight, zeropoint.z - bmove - 0.5f), rotst);
				if (caseval == 3) {
					ThreeRevolver.Revolving (new Vector3 (zeropoint.x + 0.5f + roff, decoTileHeight, zeropoint.z - bmove - 0.5f), rotst);
					ThreeRevolver.Revolving (new Vector3 (zeropoint.x + 1f + roff, decoTileHeight, zeropoint.z - bmove - 0.5f), rotst);
					DecoRevolver3.Revolving (new Vector3 (zeropoint.x + roff + 0.5f, decoTileHeight, zeropoint.z - bmove - 0.5f));
					decocount = 2;
				} else if (caseval == 2) {
					ThreeRevolver.Revolving (new Vector3 (zeropoint.x + 0.5f + roff, decoTileHeight, zeropoint.z - bmove - 0.5f), rotst);
					DecoRevolver2.Revolving (new Vector3 (zeropoint.x + roff + 0.25f, decoTileHeight, zeropoint.z - bmove - 0.75f));
					decocount = 1;
				} else {
					DecoRevolver.Revolving (new Vector3 (zeropoint.x + roff, decoTileHeight, zeropoint.z - bmove));
					DecoRevolver.Revolving (new Vector3 (zeropoint.x + roff, decoTileHeight, zeropoint.z - bmove - 0.5f));
					DecoRevolver.Revolving (new Vector3 (zeropoint.x + roff, decoTileHeight, zeropoint.z - bmove - 1f));
				}
			}
		}
	}

	/// <summary>
	/// Replaces the player with a fresh instance of the chosen character, named PLAYER so
	/// ZZZShowKeys can find it. A carried stool is detached first so it is not destroyed with the
	/// old player, and moveAnim is cleared with it.
	/// </summary>
	void ChoosePlayer(){
		if (player != null) {
			if (equipment != null) {
				equipment.transform.SetParent (null);
				equipment = null;
			}
			moveAnim = null;
			Destroy (player);	
		}
		player = Instantiate (Resources.Load<GameObject>("Characters/"+UserInformation.nowCharacter));
		player.name = "PLAYER";
		playerAnimator = player.GetComponent<Animator> ();
	}

	/// <summary>
	/// Creates every object pool for worldNumber with fixed sizes (4 flags, 15 long tiles, up to
	/// 130 decorations) and resets them; Start calls it once before retry.
	/// </summary>
	public void PrepareGO(){
		SheetRevolver = new GoRevolver (50);
		PrepareResources (SheetRevolver.Contents, "world" + worldNumber + "/oneTile");	
		ThreeRevolver = new GoRevolver (50);
		PrepareResources (ThreeRevolver.Contents, "world" + worldNumber + "/threeTile");	
		LongRevolver = new GoRevolver (15);
		PrepareResources (LongRevolver.Contents, "world" + worldNumber + "/longTile");		
		ChickRevolver = new GoRevolver (30);
		PrepareResources_array (ChickRevolver.Contents, "world" + worldNumber + "/obstacle");
		LadderRevolver = new GoRevolver (30);
		PrepareResources (LadderRevolver.Contents, "world" + worldNumber + "/ladder");
		StoolRevolver = new GoRevolver (30);
		PrepareResources (StoolRevolver.Contents, "world" + worldNumber + "/stool");
		StoolBaseRevolver = new GoRevolver (30);
		PrepareResources (StoolBaseRevolver.Contents, "world" + worldNumber + "/platformTile");
		DoorRevolver = new GoRevolver (30);
		PrepareResources (DoorRevolver.Contents, "world" + worldNumber + "/door");
		HurdleRevolver = new GoRevolver (30);
		PrepareResources (HurdleRevolver.Contents, "world" + worldNumber + "/hurdle");
		CatboxRevolver = new GoRevolver (30);
		PrepareResources (CatboxRevolver.Contents, "world" + worldNumber + "/catbox");
		FlagRevolver = new GoRevolver (4);
		PrepareResources (FlagRevolver.Contents, "world" + worldNumber + "/flag");
		DecoRevolver = new GoRevolver (130);
		PrepareResources_array (DecoRevolver.Contents, "world" + worldNumber + "/deco");
		DecoRevolver2 = new GoRevolver (10);
		PrepareResources_array (DecoRevolver2.Contents, "world" + worldNumber + "/deco2");
		DecoRevolver3 = new GoRevolver (5);
		PrepareResources_array (DecoRevolver3.Contents, "world" + worldNumber + "/deco3");
		resetGo ();
	}
	/// <summary>
	/// Resets all fourteen pools; called from PrepareGO and, on every retry, from resetVariables.
	/// </summary>
	public void resetGo(){
		SheetRevolver.Reset ();
		ThreeRevolver.Reset ();
		LongRevolver.Reset ();
		ChickRevolver.Reset ();
		LadderRevolver.Reset ();
		StoolRevolver.Reset ();
		StoolBaseRevolver.Reset ();
		DoorRevolver.Reset ();
		HurdleRevolver.Reset ();
		CatboxRevolver.Reset ();
		FlagRevolver.Reset ();
		DecoRevolver.Reset ();
		DecoRevolver2.Reset ();
		DecoRevolver3.Reset ();
	}
	GoRevolver SheetRevolver, LongRevolver, ThreeRevolver, ChickRevolver, LadderRevolver, StoolRevolver, DoorRevolver;
	GoRevolver StoolBaseRevolver, HurdleRevolver, CatboxRevolver, FlagRevolver, DecoRevolver, DecoRevolver2, DecoRevolver3;
	/// <summary>
	/// Fills every slot of glist with its own instance of the single prefab at directory.
	/// </summary>
	public void PrepareResources(GameObject[] glist, string directory){
		GameObject src = Resources.Load (directory) as GameObject;
		for(int i=0;i<glist.Length;i++){
			glist[i] = Instantiate (src);
		}	
	}
	/// <summary>
	/// Fills every slot with an instance of a prefab picked at random from all prefabs in
	/// directory, so each pool slot keeps its own variant.
	/// </summary>
	public void PrepareResources_array(GameObject[] glist, string directory){
		GameObject[] srcArray = Resources.LoadAll<GameObject> (directory);
		for(int i=0;i<glist.Length;i++){
			glist[i] = Instantiate(srcArray[Random.Range(0,srcArray.Length)]);
		}
	}

	/// <summary>
	/// Builds path pieces from AnswerSheet[lastIdx] onward until tileList holds k entries or the
	/// ending block exists. Each case places objects at lastPosition, appends one BoolSheet entry
	/// per input the code needs, moves lastPosition on and advances idx by the same count, so
	/// AnswerSheet and BoolSheet stay index-aligned. Codes needing two or three inputs skip their
	/// following entries with idx += 2 or 3. Cases 100 and 104 add no tileList entry, so the loop
	/// keeps building past them.
	/// </summary>
	public void MakeTile(int k){
		int nn = 0;	
		int idx = lastIdx;
		while (tileList.Count < k & !endingBlockmade) {
			Vector3 rotst = Vector3.zero;
			// A flat piece sets DontGoUp; the next piece then cancels the climb positionAdder just
			// added, so it sits level with the flat piece.
			if (DontGoUp) {
				lastPosition = lastPosition - new Vector3 (0f, option.hps, 0f);
			}
			switch (AnswerSheet [idx]) {
			// Plain tile: one Right/J step, after which the path climbs by option.hps.
			case 0:	
				if (turned) {
					rotst = new Vector3 (0, -90, 0);
				}
				DecoTile (lastPosition, AnswerSheet [idx]);
				SheetRevolver.Revolving (lastPosition, rotst);
				tileList.Add (lastPosition);
				lastPosition += positionAdder;
				DontGoUp = false;
				BoolSheet.Add (false);
				nn++;
				idx++;
				break;
			case 1:
				break;
			case 2:
				break;
			case 3:
				break;
			// Long tile with a flag, built level with the previous tile. After a plain tile at y
			// 0, lastPosition is at hps; this case drops it back to 0, places the tile there, and
			// DontGoUp makes the next tile drop to 0 as well.
			case 97:
				if (!DontGoUp) {
					lastPosition = lastPosition - new Vector3 (0f, option.hps, 0f);
				}
				if (turned) {
					rotst = new Vector3 (0, -90, 0);
				}
				LongRevolver.Revolving (lastPosition, rotst);
				PutFlag (lastPosition, rotst);
				tileList.Add (lastPosition);
				lastPosition += positionAdder;
				DontGoUp = true;
				BoolSheet.Add (false);
				nn++;
				idx++;
				break;
			// Same level long tile, without a flag.
			case 98:
				if (!DontGoUp) {
					lastPosition = lastPosition - new Vector3 (0f, option.hps, 0f);
				}
				if (turned) {
					rotst = new Vector3 (0, -90, 0);
				}
				LongRevolver.Revolving (lastPosition, rotst);
				tileList.Add (lastPosition);
				lastPosition += positionAdder;
				DontGoUp = true;
				BoolSheet.Add (false);
				nn++;
				idx++;
				break;
			// End of a stage. On the final stage (index 99), the ending block is placed 4.75 ahead
			// along the current axis and building stops; otherwise three level long tiles are laid
			// and the player's target cell is the third.
			case 99:
				if (lastStage[worldNumber] == 99) {
					endingBlockmade = true;
					if(!turned){
						if (endingBlock == null) {
							endingBlock = Instantiate (Resources.Load<GameObject> ("world"+worldNumber.ToString()+"/ending"), lastPosition + new Vector3 (4.75f, -0.25f, 0f), Quaternion.Euler (new Vector3 (0f, 0f, 0f)));	
						}else{
							endingBlock.SetActive(true);
						}
					}else{
						if (endingBlock == null) {
							endingBlock = Instantiate (Resources.Load<GameObject> ("world"+worldNumber.ToString()+"/ending"), lastPosition + new Vector3 (0f, -0.25f, 4.75f), Quaternion.Euler (new Vector3 (0f, -90f, 0f)));	
						}else{
							endingBlock.SetActive(true);
						}
					}
					// The final stage's target cell sits 0.25 below lastPosition; idx need not
					// advance since endingBlockmade ends the loop.
					BoolSheet.Add (false);
					tileList.Add (lastPosition - new Vector3 (0f, 0.25f, 0f));
				} else {
					if (!DontGoUp) {
						lastPosition = lastPosition - new Vector3 (0f, option.hps, 0f);
					}
					if (turned) {
						rotst = new Vector3 (0, -90, 0);
					}
					LongRevolver.Revolving (lastPosition, rotst);
					// positionAdder minus one hps of height is a pure 0.5 horizontal step, so the
					// three long tiles are level; lastPosition then points one step past the
					// third.
					LongRevolver.Revolving (lastPosition + positionAdder - new Vector3 (0f, option.hps, 0f), rotst);
					LongRevolver.Revolving (lastPosition + 2*positionAdder - 2*new Vector3 (0f, option.hps, 0f), rotst);
					tileList.Add (lastPosition + 2*positionAdder - 2*new Vector3 (0f, option.hps, 0f));
					lastPosition = lastPosition + 2 * positionAdder - 2*new Vector3 (0f, option.hps, 0f) + positionAdder;
					DontGoUp = true;
					BoolSheet.Add (false);
					// Loads the next stage's codes, so the sheet stays several stages ahead of the
					// player.
					if (!infinitymode) {
						AddAnswers (loadedStage + 1);
					}
					nn++;
					idx++;
				}
				break;
			// Corner: no tile, one true input. Stepping back one adder and forward along the other
			// axis moves lastPosition by (-0.5, 0, 0.5) when turning onto z, or (0.5, 0, -0.5)
			// when turning back, at the same height. decocount is set to 1, so the DecoTile call
			// here places nothing, and the decoration row is pinned 1.5 below the corner.
			case 100: //SHARP L
				decocount = 1;
				DecoTile (lastPosition, AnswerSheet [idx]);
				decoTileHeight = lastPosition.y - 1.5f;
				lastPosition = lastPosition - positionAdder;
				if (turned) {
					turned = false;
					positionAdder = new Vector3 (0.5f, option.hps, 0);
				} else {
					turned = true;
					positionAdder = new Vector3 (0, option.hps, 0.5f);
				}
				lastPosition += positionAdder;
				DontGoUp = false;
				BoolSheet.Add (true);
				idx++;
				break;
			// Ladder: level piece with two inputs (true, then false); the ladder is queued in
			// obstacleList.
			case 101:
				if (!DontGoUp) {
					lastPosition = lastPosition - new Vector3 (0f, option.hps, 0f);
				}
				if (turned) {
					rotst = new Vector3 (0, -90, 0);
				}
				DecoTile (lastPosition, AnswerSheet [idx]);
				LadderRevolver.Revolving (lastPosition, rotst, out tempobst);
				obstacleList.Add (tempobst);
				tileList.Add (lastPosition);
				lastPosition += positionAdder;
				DontGoUp = true;
				BoolSheet.Add (true);
				BoolSheet.Add (false);
				nn++;
				idx += 2;
				break;
			// Chick: tile plus a chick turned 180 degrees from the path direction; two inputs.
			case 102: //CHICK                       
				if (turned) {
					rotst = new Vector3 (0, -90, 0);
				}
				DecoTile (lastPosition, AnswerSheet [idx]);
				SheetRevolver.Revolving (lastPosition, rotst);
				ChickRevolver.Revolving (lastPosition, rotst + (new Vector3 (0, 180, 0)), out tempobst);
				obstacleList.Add (tempobst);
				tileList.Add (lastPosition);
				lastPosition += positionAdder;
				DontGoUp = false;
				BoolSheet.Add (true);
				BoolSheet.Add (false);
				nn++;
				idx += 2;
				break;
			// Door: placed at lastPosition without a tile and without moving lastPosition, so the
			// next piece shares the spot. It is mirrored on z when the path runs along x. One true
			// input.
			case 104: //Pop obstacle
				if (turned) {
					rotst = new Vector3 (0, -90, 0);
				}
				DoorRevolver.Revolving (lastPosition, rotst, out tempobst);
				if (!turned) {
					tempobst.transform.localScale = new Vector3(1f, 1f, -1f);
				}
				obstacleList.Add (tempobst);
				DontGoUp = false;
				BoolSheet.Add (true);
				nn++;
				idx++;
				break;
			// Train crossing: 15 sheets and rails laid across the path, 0.5 apart and centred on
			// lastPosition (i = 7 is the centre). The centre sheet becomes nowTile, and the centre
			// rail and then the train go into obstacleList, in that order, which RightAnswerFor2
			// and the failure branch rely on. The train's heading is picked at random.
			case 106: //Train
				if (!DontGoUp) {
					lastPosition = lastPosition - new Vector3 (0f, option.hps, 0f);
				}
				int ln = 7;
				GameObject train = (GameObject)Instantiate (Resources.Load ("Train"));
				train.transform.position = lastPosition;
				if (!turned) {
					if (CoinToss (0.5f)) {
						train.transform.eulerAngles = new Vector3 (0f, 180, 0);
					}
					for (int i = 0; i < ln * 2 + 1; i++) {
						GameObject sheet = (GameObject)Instantiate (Resources.Load ("Theme_"+themename+"_" + themeType.ToString () + "/sheet"));
						sheet.transform.position = lastPosition + (new Vector3 (0, 0, -0.5f * (i - ln)));
						GameObject rail = (GameObject)Instantiate (Resources.Load ("Rail"));
						rail.transform.position = lastPosition + (new Vector3 (0, 0, -0.5f * (i - ln)));
						if (i == ln) {
							nowTile = sheet;
							obstacleList.Add (rail);
						}
					}
				} else {
					if (CoinToss (0.5f)) {
						train.transform.eulerAngles = new Vector3 (0f, 90, 0);
					} else {
						train.transform.eulerAngles = new Vector3 (0f, 270, 0);
					}
					for (int i = 0; i < ln * 2 + 1; i++) {
						GameObject sheet = (GameObject)Instantiate (Resources.Load ("Theme_"+themename+"_" + themeType.ToString () + "/sheet"));
						sheet.transform.position = lastPosition + (new Vector3 (-0.5f * (i - ln), 0, 0));
						GameObject rail = (GameObject)Instantiate (Resources.Load ("Rail"));
						rail.transform.position = lastPosition + (new Vector3 (-0.5f * (i - ln), 0, 0));
						if (i == ln) {
							nowTile = sheet;
							obstacleList.Add (rail);
						}
					}
				}
				obstacleList.Add (train);
				tileList.Add (lastPosition);
				lastPosition = nowTile.transform.position + positionAdder;
				DontGoUp = true;
				BoolSheet.Add (true);
				BoolSheet.Add (false);
				nn++;
				idx += 2;
				break;
			// Hurdle over a tile, built level with the previous tile, with one true input; the
			// hurdle is not tracked in obstacleList.
			case 107: //hurdle
				if (!DontGoUp) {
					lastPosition = lastPosition - new Vector3 (0f, option.hps, 0f);
				}
				if (turned) {
					rotst = new Vector3 (0, -90, 0);
				}
				DecoTile (lastPosition, AnswerSheet [idx]);
				SheetRevolver.Revolving (lastPosition, rotst);
				HurdleRevolver.Revolving (lastPosition, rotst);
				tileList.Add (lastPosition);
				lastPosition += positionAdder;
				DontGoUp = false;
				BoolSheet.Add (true);
				nn++;
				idx++;
				break;
			// Catbox: tile, catbox and a hidden chick, with three inputs (true, true, false). The
			// chick is pushed after the catbox, so removing the catbox makes it the head that
			// RightAnswerFor2 reveals.
			case 108: //catbox
				if (turned) {
					rotst = new Vector3 (0, -90, 0);
				}
				DecoTile (lastPosition, AnswerSheet [idx]);
				SheetRevolver.Revolving (lastPosition, rotst);
				CatboxRevolver.Revolving (lastPosition, rotst + (new Vector3 (0, 180, 0)), out tempobst);
				obstacleList.Add (tempobst);
				ChickRevolver.Revolving (lastPosition, rotst + (new Vector3 (0, 180, 0)), out tempobst);
				obstacleList.Add (tempobst);
				tempobst.SetActive (false);
				tileList.Add (lastPosition);
				lastPosition += positionAdder;
				DontGoUp = false;
				BoolSheet.Add (true);
				BoolSheet.Add (true);
				BoolSheet.Add (false);
				nn++;
				idx += 3;
				break;
			// Elevator: a sheet just below lastPosition and a fresh Elevator_02 aligned with
			// nowTile, which an earlier train or 202 piece must already have set. No tileList
			// entry is added.
			case 200: //elevator
				if (!DontGoUp) {
					lastPosition = lastPosition - new Vector3 (0f, option.hps, 0f);
				}
				if (turned) {
					rotst = new Vector3 (0, -90, 0);
				}
				DecoTile (lastPosition, AnswerSheet [idx]);
				SheetRevolver.Revolving (lastPosition + new Vector3 (0f, -0.02f, 0f), rotst);
				GameObject go = (GameObject)Instantiate (Resources.Load ("Elevator_02"));
				go.transform.position = lastPosition;
				go.transform.eulerAngles = nowTile.transform.eulerAngles;
				obstacleList.Add (go);
				lastPosition = lastPosition + new Vector3 (0f, -0.02f, 0f) + positionAdder;
				DontGoUp = true;
				BoolSheet.Add (false);
				nn++;
				idx++;
				break;
			// Air tile: nothing is placed; lastPosition rises by three hps (after dropping any
			// pending climb), and a correct input lifts the player by two hps.
			case 201: //air tile
				if (!DontGoUp) {
					lastPosition = lastPosition - new Vector3 (0f, option.hps, 0f);
				}
				if (turned) {
				}
				DecoTile (lastPosition, AnswerSheet [idx]);
				lastPosition = lastPosition + new Vector3 (0, option.hps * 3f, 0);
				DontGoUp = false;
				BoolSheet.Add (true);
				nn++;
				idx++;
				break;
			// Landing sheet: a fresh sheet at lastPosition becomes nowTile, and the path continues
			// one step from it.
			case 202: //this is how i turn after elevator
				if (!DontGoUp) {
					lastPosition = lastPosition - new Vector3 (0f, option.hps, 0f);
				}
				nowTile = (GameObject)Instantiate (Resources.Load ("Theme_"+themename+"_" + themeType.ToString () + "/sheet"));
				nowTile.transform.position = lastPosition;
				if (turned) {
					nowTile.transform.eulerAngles = new Vector3 (0f, -90f, 0f);
				}
				DecoTile (lastPosition, AnswerSheet [idx]);
				lastPosition = nowTile.transform.position + positionAdder;
				DontGoUp = false;
				BoolSheet.Add (false);
				nn++;
				idx++;	
				break;
			// Stool: tile plus a stool that RightAnswerFor2 turns into the carried equipment; two
			// inputs.
			case 300: //stool
				if (turned) {
					rotst = new Vector3 (0, -90, 0);
				}
				DecoTile (lastPosition, AnswerSheet [idx]);
				SheetRevolver.Revolving (lastPosition, rotst);
				StoolRevolver.Revolving (lastPosition, rotst, out tempobst);
				obstacleList.Add (tempobst);
				tileList.Add (lastPosition);
				lastPosition += positionAdder;
				DontGoUp = false;
				BoolSheet.Add (true);
				BoolSheet.Add (false);
				nn++;
				idx += 2;
				break;
			// Platform for the stool, set half a unit lower; the carried stool is dropped onto it
			// on the true input.
			case 400: //stool base
				if (turned) {
					rotst = new Vector3 (0, -90, 0);
				}
				DecoTile (lastPosition, AnswerSheet [idx]);
				StoolBaseRevolver.Revolving (lastPosition - 0.5f * Vector3.up, rotst);
				tileList.Add (lastPosition);
				lastPosition += positionAdder;
				DontGoUp = false;
				BoolSheet.Add (true);
				BoolSheet.Add (false);
				nn++;
				idx += 2;
				break;
			}
		}
		// Stores where to resume, so the next call continues from the first unbuilt code.
		lastIdx = idx;
	}
		
	int CloudDist = 0;

	/// <summary>
	/// Spawns clouds beside the tileList cells from CloudDist up to index 19. Each side has a 30%
	/// chance per cell, but never on two cells in a row on the same side, since clouded tracks the
	/// previous cell per side. CloudDist counts cells already covered, and MovePlayer decrements it
	/// as the head cell is consumed. Only the newest 60 clouds are kept; older ones are destroyed
	/// first.
	/// </summary>
	void MakeCloudNew(){
		int cloudTiles = 20;
		int cloudLimit = 60;
		while(CloudDist < cloudTiles){
			if(CoinToss(0.3f) & !clouded[0]){
				GameObject cl = Instantiate(cloud[Random.Range(0,cloud.Count)]);
				cl.transform.position = tileList[CloudDist] + new Vector3(-1.5f, Random.Range(0f, 1f), Random.Range(0.5f, 1f));
				CloudList.Add(cl);
				clouded[0] = true;
			}else{
				clouded[0] = false;
			}
			if(CoinToss(0.3f) & !clouded[1]){
				GameObject cl = Instantiate(cloud[Random.Range(0,cloud.Count)]);
				cl.transform.position = tileList[CloudDist] + new Vector3(1.5f, Random.Range(-0.4f, option.hps), Random.Range(-1.5f, -1f));
				CloudList.Add(cl);
				clouded[1] = true;
			}else{
				clouded[1] = false;
			}
			CloudDist++;
		}
		int deli = Mathf.Max (0, CloudList.Count - cloudLimit); 
		for (int i = 0; i < deli; i++) {
			Destroy (CloudList [0]);
			CloudList.RemoveAt (0);
		}
	}

	public List<GameObject> cloud;
	public int FrameLimit;
	public int nowFrame;
	public Animator playerAnimator;
	public int splashtime = 0;
	bool splashed;

	/// <summary>
	/// Runs the splash check every frame. While the run is live, GameTime grows and, unless the
	/// camera is held, lifeLossPerFrame is set from the difficulty table. Input and water run only
	/// in the play state.
	/// </summary>
	void Update () {
		playerSplash();
		if (RealStart) {
			GameTime += Time.deltaTime;
			if (!option.holdCamera) {
				// Each entry whose x*gameTempo the score has reached overwrites the value, so with
				// ascending x the last passing entry wins; a score below every threshold leaves it
				// unchanged.
				for (int i = 0; i < option.handmadeDifficulty.Count; i++) {
					if (score >= option.handmadeDifficulty [i].x * option.gameTempo) {
						option.lifeLossPerFrame = option.handmadeDifficulty [i].y;
					}
				}
			}
		}
		if (MainMenuVariables.MenuState == "play") {
			CheckAnswer2 ();
			if (infinitymode) {
				moveWaterInf ();
			} else {
				moveWater2 ();
			}
		}
	}

	/// <summary>
	/// Plays the splash sound once per run, when the player drops below the water; resetVariables
	/// clears the flag.
	/// </summary>
	void playerSplash(){
		if (player.transform.position.y < water.transform.position.y & !splashed) {
			mySound.MakeSound (3, 1f);
			splashed = true;
		}
	}

	/// <summary>
	/// Judges one input. It passes when tf matches the head of BoolSheet, when option.untouchable
	/// is set (warp), or on a stage-end code 99 whatever the key. On a pass, the code's action runs
	/// while the head is still in place; then both lists drop their head, the gauge gains
	/// earnedLife and the tutorial for the new head may show. On a miss, the player gets physics
	/// according to the head code and the game-over starts 0.7 s later.
	/// </summary>
	public void AnswerJudge(bool tf){
		if (BoolSheet [0] == tf || option.untouchable || AnswerSheet[0] == 99) {
			RightAnswerFor2 ();
			ActionOnStep ();
			AnswerSheet.RemoveAt (0);
			// Score counts steps only in infinity mode.
			if(UserInformation.nowWorld == 100){
				score++;
			}
			BoolSheet.RemoveAt (0);
			if (AnswerSheet [0] == 0) {
				ShowTutoPanel (!BoolSheet [0], 0);
			} else if (AnswerSheet [0] == 100) {
				ShowTutoPanel (!BoolSheet [0], 1);
			} else if (AnswerSheet [0] == 101) {
				ShowTutoPanel (!BoolSheet [0], 2);
			} else if (AnswerSheet [0] == 102) {
				ShowTutoPanel (!BoolSheet [0], 3);
			}
			// AnswerSheet has shifted left by one, so MakeTile's resume index must follow.
			lastIdx --;
			lifeGauge += earnedLife;
			for(int i=0;i<Mathf.Min(obstacleList.Count,10);i++){
				if(obstacleList[i].tag == "Object"){
					obstacleList[i].transform.GetChild(0).GetComponent<FXspeaker>().makesound = true;
				}
			}
		} else {
			// Failure reactions: most add a convex collider to the model and launch the player
			// with a velocity scaled by cpsPower, so faster play throws it harder. For a plain
			// tile facing x with cpsPower 0.5, the velocity is (0, 2, 2.5) and the y spin is 1.5 *
			// -400 = -600.
			switch (AnswerSheet[0]) {
			case 0:
				MeshCollider mc = player.transform.GetChild (0).gameObject.AddComponent<MeshCollider> ();
				mc.convex = true;
				if (!playerTurned) {
					MakeObjectPhysics_v (player, new Vector3 (0, 2, 2+cpsPower*1));
				} else {
					MakeObjectPhysics_v (player, new Vector3 (2+cpsPower*1, 2, 0));
				}
				if (!playerTurned) {
					player.GetComponent<Rigidbody> ().angularVelocity = new Vector3 (0, (cpsPower + 1) * -400, 0);
				} else {
					player.GetComponent<Rigidbody> ().angularVelocity = new Vector3 (0, (cpsPower + 1) * 400, 0);
				}
				break;
			case 100: //sharp L
				MeshCollider mcc = player.transform.GetChild (0).gameObject.AddComponent<MeshCollider> ();
				mcc.convex = true;
				if (!playerTurned) {
					MakeObjectPhysics_v (player, new Vector3 (2+cpsPower*2, 2, 0));
				} else {
					MakeObjectPhysics_v (player, new Vector3 (0, 2, 2+cpsPower*2));
				}
				player.GetComponent<Rigidbody> ().angularVelocity = new Vector3 (0, 0, (cpsPower + 1) * -400);
				break;
			// Ladder miss: gravity is turned off on the new rigidbody instead of launching the
			// player.
			case 101: //Ladder
				playerAnimator.SetTrigger ("JumpDie");
				MakeObjectPhysics (player);
				player.GetComponent<Rigidbody> ().useGravity = false;
				player.transform.GetChild (0).gameObject.AddComponent<CapsuleCollider> ();
				break;
			case 102: //Chick
				mySound.MakeSound (2, 0.8f);
				MeshCollider mc1 = player.transform.GetChild (0).gameObject.AddComponent<MeshCollider> ();
				mc1.convex = true;
				if (!playerTurned) {
					if (CoinToss (0.5f)) {
						MakeObjectPhysics_v (player, new Vector3 (-6f, 0, 4f));
					} else {
						MakeObjectPhysics_v (player, new Vector3 (-6f, 0, -4f));	
					}
				} else {
					if (CoinToss (0.5f)) {
						MakeObjectPhysics_v (player, new Vector3 (4f, 0, -6f));
					} else {
						MakeObjectPhysics_v (player, new Vector3 (-4f, 0, -6f));
					}
				}
				obstacleList [0].GetComponent<Animator> ().SetTrigger ("action");
				player.GetComponent<Rigidbody> ().angularVelocity = new Vector3 (0, (cpsPower + 1) * -200, 0);
				break;
			case 104: //Pop
				MeshCollider mcpop = player.transform.GetChild (0).gameObject.AddComponent<MeshCollider> ();
				mcpop.convex = true;
				if (!playerTurned) {
					if (CoinToss (0.5f)) {
						MakeObjectPhysics_v (player, new Vector3 ((cpsPower + 1) * 2.5f, 1, 0));
					} else {
						MakeObjectPhysics_v (player, new Vector3 ((cpsPower + 1) * 2.5f, 1, 0));	
					}
				} else {
					if (CoinToss (0.5f)) {
						MakeObjectPhysics_v (player, new Vector3 (0, 1, (cpsPower + 1) * 2.5f));
					} else {
						MakeObjectPhysics_v (player, new Vector3 (0, 1, (cpsPower + 1) * 2.5f));
					}
				}
				obstacleList[0].transform.GetChild(0).gameObject.AddComponent<BoxCollider>();
				player.GetComponent<Rigidbody> ().angularVelocity = new Vector3 (0, (cpsPower + 1) * -400, 0);
				break;
			// Train miss: the player is put on the crossing cell, the camera follows a new empty
			// object left there, and the train (second entry of the pair) plays its wrong
			// animation; the player's rigidbody has no gravity.
			case 106: //Train
				player.transform.position = tileList [0];
				GameObject camTarget = new GameObject ();
				camTarget.transform.position = tileList [0];
				myCamS.player = camTarget;
				playerAnimator.SetTrigger ("Move");
				obstacleList [1].GetComponent<Animator> ().SetTrigger ("wrong");
				Rigidbody rigid3 = player.AddComponent<Rigidbody> ();
				rigid3.useGravity = false;
				rigid3.drag = 0f;
				player.AddComponent<BoxCollider> ();
				break;
			case 107: //Hurdle
				MeshCollider mcph = player.transform.GetChild (0).gameObject.AddComponent<MeshCollider> ();
				mcph.convex = true;
				if (!playerTurned) {
					if (CoinToss (0.5f)) {
						MakeObjectPhysics_v (player, new Vector3 ((cpsPower + 1) * 2.5f, 2, 0));
					} else {
						MakeObjectPhysics_v (player, new Vector3 ((cpsPower + 1) * 2.5f, 2, 0));	
					}
				} else {
					if (CoinToss (0.5f)) {
						MakeObjectPhysics_v (player, new Vector3 (0, 2, (cpsPower + 1) * 2.5f));
					} else {
						MakeObjectPhysics_v (player, new Vector3 (0, 2, (cpsPower + 1) * 2.5f));
					}
				}
				obstacleList[0].transform.GetChild(0).gameObject.AddComponent<BoxCollider>();
				player.GetComponent<Rigidbody> ().angularVelocity = new Vector3 (0, (cpsPower + 1) * -400, 0);
				break;
			case 108: //Catbox
				MeshCollider mcph1 = player.transform.GetChild (0).gameObject.AddComponent<MeshCollider> ();
				mcph1.convex = true;
				if (!playerTurned) {
					if (CoinToss (0.5f)) {
						MakeObjectPhysics_v (player, new Vector3 ((cpsPower + 1) * 2.5f, 0, 0));
					} else {
						MakeObjectPhysics_v (player, new Vector3 ((cpsPower + 1) * 2.5f, 0, 0));	
					}
				} else {
					if (CoinToss (0.5f)) {
						MakeObjectPhysics_v (player, new Vector3 (0, 0, (cpsPower + 1) * 2.5f));
					} else {
						MakeObjectPhysics_v (player, new Vector3 (0, 0, (cpsPower + 1) * 2.5f));
					}
				}
				obstacleList[0].transform.GetChild(0).gameObject.AddComponent<BoxCollider>();
				player.GetComponent<Rigidbody> ().angularVelocity = new Vector3 (0, (cpsPower + 1) * -400, 0);
				break;
			case 109:
				MeshCollider mcpst1 = player.transform.GetChild (0).gameObject.AddComponent<MeshCollider> ();
				mcpst1.convex = true;
				if (!playerTurned) {
					if (CoinToss (0.5f)) {
						MakeObjectPhysics_v (player, new Vector3 ((cpsPower + 1) * 2.5f, 0, 0));
					} else {
						MakeObjectPhysics_v (player, new Vector3 ((cpsPower + 1) * 2.5f, 0, 0));	
					}
				} else {
					if (CoinToss (0.5f)) {
						MakeObjectPhysics_v (player, new Vector3 (0, 0, (cpsPower + 1) * 2.5f));
					} else {
						MakeObjectPhysics_v (player, new Vector3 (0, 0, (cpsPower + 1) * 2.5f));
					}
				}
				obstacleList[0].transform.GetChild(0).gameObject.AddComponent<BoxCollider>();
				player.GetComponent<Rigidbody> ().angularVelocity = new Vector3 (0, (cpsPower + 1) * -400, 0);
				break;
			case 300: //std
				MeshCollider mcpst = player.transform.GetChild (0).gameObject.AddComponent<MeshCollider> ();
				mcpst.convex = true;
				if (!playerTurned) {
					if (CoinToss (0.5f)) {
						MakeObjectPhysics_v (player, new Vector3 ((cpsPower + 1) * 2.5f, 0, 0));
					} else {
						MakeObjectPhysics_v (player, new Vector3 ((cpsPower + 1) * 2.5f, 0, 0));	
					}
				} else {
					if (CoinToss (0.5f)) {
						MakeObjectPhysics_v (player, new Vector3 (0, 0, (cpsPower + 1) * 2.5f));
					} else {
						MakeObjectPhysics_v (player, new Vector3 (0, 0, (cpsPower + 1) * 2.5f));
					}
				}
				obstacleList[0].transform.GetChild(0).gameObject.AddComponent<BoxCollider>();
				player.GetComponent<Rigidbody> ().angularVelocity = new Vector3 (0, (cpsPower + 1) * -400, 0);
				break;
			// Codes without their own failure case, such as 97, 98 or 200, throw the player
			// sideways to a random side.
			default:
				mc = player.transform.GetChild (0).gameObject.AddComponent<MeshCollider> ();
				mc.convex = true;
				if (!playerTurned) {
					if (CoinToss (0.5f)) {
						MakeObjectPhysics_v (player, new Vector3 (6f, 0, 4f));
					} else {
						MakeObjectPhysics_v (player, new Vector3 (6f, 0, -4f));	
					}
				} else {
					if (CoinToss (0.5f)) {
						MakeObjectPhysics_v (player, new Vector3 (4f, 0, 6f));
					} else {
						MakeObjectPhysics_v (player, new Vector3 (-4f, 0, 6f));
					}
				}
				player.GetComponent<Rigidbody> ().angularVelocity = new Vector3 (0, (cpsPower + 1) * -200, 0);
				break;
			}
			// The reactions above only set up physics; DelayGameOver switches the menu state at
			// once, which stops further input and water checks.
			StartCoroutine (DelayGameOver(0.7f));
		}
		// Queued cues tick down once per judged input, right or wrong. Those at zero play and are
		// removed after the loop, since a list cannot change while foreach walks it.
		List<QueClass> played = new List<QueClass> ();
		foreach (QueClass que in queList) {
			if (que.CountDown == 0) {
				que.PlayQue ();
				played.Add (que);
			} else {
				que.CountDown--;
			}
		}
		foreach (QueClass que in played) {
			queList.Remove (que);
		}
	}

	/// <summary>
	/// Ends a run. The menu state becomes end before the first wait, so Update stops calling the
	/// input and water checks that could start this coroutine again. Infinity scores are stored
	/// under InfScore with a rising InfIdx. After 0.3 s, an interstitial shows once the session's
	/// AdTimer passes 80 s, unless ads are removed; the AD state and count are recorded either way.
	/// After delay more seconds, GameOver opens the end panel.
	/// </summary>
	IEnumerator DelayGameOver(float delay){
		UserInformation.diecount++;
		PPSerialization.Save ("diecount", UserInformation.diecount);
		MainMenuVariables.MenuState = "end";
		myCSLR.QuestWhenGameEnd (360f);
		RealStart = false;
		keys.SetActive(false);
		if (!infinitymode) {
			PPSerialization.Save ("LastState" + surveyManager.TimesOpened.ToString (), "Fail" + worldNumber.ToString () + "-" + lastStage [worldNumber].ToString ());
		} else {
			PPSerialization.Save ("LastState" + surveyManager.TimesOpened.ToString (), "FailInf");
			int k = PPSerialization.intLoad ("InfIdx");
			int prev = PPSerialization.intLoad ("InfScore" + k.ToString ());
			PPSerialization.Save ("InfScore" + k.ToString (), score);
			PPSerialization.Save ("InfIdx", k + 1);
		}

		yield return new WaitForSeconds (0.3f);
		if (surveyManager.AdTimer > 80f) {
			if (!UserInformation.AdRemoved) {
				myAD.ShowInterstitialAd ();	
			}
			PPSerialization.Save ("LastState" + surveyManager.TimesOpened.ToString (), "AD");
			int adCount = PPSerialization.intLoad ("AdCount" + surveyManager.TimesOpened.ToString ());
			PPSerialization.Save ("AdCount" + surveyManager.TimesOpened.ToString (), adCount + 1);
		}
		yield return new WaitForSeconds (delay);
		GameOver ();
	}

	/// <summary>
	/// Steps the player onto the head of tileList and consumes it, only in the play state.
	/// CloudDist drops in every case, so it stays an offset from the tileList head.
	/// </summary>
	void MovePlayer(){
		if (MainMenuVariables.MenuState == "play") {
			UserInformation.movecount++;
			PPSerialization.Save ("movecount", UserInformation.movecount);
			playerAnimator.SetTrigger ("Move");
			player.transform.position = tileList [0];
			if (moveAnim != null) {
				moveAnim ();
			}
			tileList.RemoveAt (0);
			mySound.MakeSound (10, 1f);
		}
		CloudDist--;
	}

	public GameObject worldGetPopup, world2Popup;
	public Text openPopup;

	/// <summary>
	/// Performs the action for the head code of a correct input before AnswerJudge removes it.
	/// Codes without their own case, and 1, 2, 97 and 98, just step onto the next cell. Actions
	/// that use obstacleList or PopobstacleList remove their entry, so the next obstacle moves to
	/// index 0.
	/// </summary>
	void RightAnswerFor2(){
		switch (AnswerSheet [0]) {
		default:
			MovePlayer ();
			break;
		case 1:
			MovePlayer ();
			break;
		case 2:
			MovePlayer ();
			break;
		case 97:
			MovePlayer ();
			break;
		case 98:
			MovePlayer ();
			break;
		// Stage clear. The input rate is the stage's input count over its time: AnswerSheetLength
		// 200 in 40 s is 5 per second. Against a target of 4 with AdjConst 0, three medals need
		// more than min(7, 5) and two need more than min(6.5, 4.5), so this clear earns two. The
		// final stage always earns three.
		case 99:
			lifeGauge = maxLife;
			PPSerialization.Save ("LastState" + surveyManager.TimesOpened.ToString (), "Fin" + worldNumber.ToString () + "-" + lastStage[worldNumber].ToString ());
			player.transform.position = tileList [0];
			tileList.RemoveAt (0);
			mySound.MakeSound(1,1f);
			float cpsget = AnswerSheetLength [0]/GameTime;
			int medalget = 0;
			if(cpsget > Mathf.Min(7f, ClickPerSec [lastStage [worldNumber]] + AdjConst + 1f) || lastStage[worldNumber] == 99){
				medalget = 3;
			}else if(cpsget > Mathf.Min(6.5f, ClickPerSec [lastStage [worldNumber]] + AdjConst + 0.5f)){
				medalget = 2;
			}else{
				medalget = 1;
			}
			// The saved record is reloaded, so the comparison below uses the stored best.
			if (PlayerPrefs.HasKey ("TimeRecord" + worldNumber.ToString () + "-" + lastStage [worldNumber].ToString ())) {
				TimeRecord = (float)PPSerialization.Load ("TimeRecord" + worldNumber.ToString () + "-" + lastStage [worldNumber].ToString ());
			} else {
				TimeRecord = 9999;
			}
			int lastmedal =  PPSerialization.intLoad ("Medal"+worldNumber.ToString()+"-"+lastStage[worldNumber].ToString());
			// playthree counts further runs of stages already holding one or two medals; GameOver
			// adds to the same key on failure.
			if(lastmedal > 0 & lastmedal < 3){
				int plays = PPSerialization.intLoad ("playthree" + (worldNumber*100 + lastStage [worldNumber]).ToString ());
				PPSerialization.Save ("playthree" + (worldNumber*100 + lastStage [worldNumber]).ToString (), plays+1);
			}
			// The time, the input rate and any better medal are written only when this time beats
			// the record and is above 0.1 s; medals are upgraded only inside this branch.
			if (GameTime < TimeRecord & GameTime > 0.1f) {
				PPSerialization.Save ("TimeRecord" + worldNumber.ToString () + "-" + lastStage [worldNumber].ToString (), GameTime);
				PPSerialization.Save ("CpsRecord" + worldNumber.ToString () + "-" + lastStage [worldNumber].ToString (), cpsget);
				// totalmedal grows by the difference, so going from 1 to 3 medals adds 2, and
				// fullmedal counts stages that reach three.
				if(medalget > lastmedal){
					PPSerialization.Save ("Medal"+worldNumber.ToString()+"-"+lastStage[worldNumber].ToString(), medalget);
					int totalmedal = PPSerialization.intLoad ("totalmedal"+worldNumber.ToString());
					totalmedal += medalget - lastmedal;
					PPSerialization.Save ("totalmedal"+worldNumber.ToString(), totalmedal);
					Debug.Log("tot"+worldNumber.ToString ()+":"+totalmedal);
					if(medalget == 3){
						int fullmedals = PPSerialization.intLoad ("fullmedal"+worldNumber.ToString());
						fullmedals++;
						PPSerialization.Save ("fullmedal"+worldNumber.ToString(), fullmedals);
					}
				}
			}
            RealStart = false;
			keys.SetActive(false);
			// Final stage: a collider for the ending physics, the world's ending animation, and
			// bestStage 99 posted as 100 to the world's leaderboard.
			if (endingBlockmade) {
				player.transform.GetChild (0).gameObject.AddComponent<BoxCollider> ();
				playerAnimator.SetTrigger ("Move");
				EndingAnim ();
                UserInformation.bestStage [worldNumber] = 99;
				switch(worldNumber){
				case 0:
					myGOO.PostScore ("<LEADERBOARD_ID_STAGE_1>", UserInformation.bestStage [worldNumber] + 1);
					break;
				case 1:
					myGOO.PostScore ("<LEADERBOARD_ID_STAGE_2>", UserInformation.bestStage [worldNumber] + 1);
					break;
				case 2:
					myGOO.PostScore ("<LEADERBOARD_ID_STAGE_3>", UserInformation.bestStage [worldNumber] + 1);
					break;
				case 3:
					myGOO.PostScore ("<LEADERBOARD_ID_STAGE_4>", UserInformation.bestStage [worldNumber] + 1);
					break;
				case 4:
					myGOO.PostScore ("<LEADERBOARD_ID_STAGE_5>", UserInformation.bestStage [worldNumber] + 1);
					break;
				}
			} else {
				// Regular clear: the star popup hides all three stars, then turns on medalget of
				// them at 0.5, 0.67 and 0.84 s.
				playerAnimator.SetTrigger ("Goal");
				CGP.SetActive (true);
				for(int i=0;i<3;i++){
					CGP.transform.Find ("Popup_Star/stars").GetChild(i).GetChild(1).gameObject.SetActive (false);
				}
				for(int i=0;i<medalget;i++){
					StartCoroutine (EnableReservation (CGP.transform.Find ("Popup_Star/stars").GetChild(i).GetChild(1).gameObject, i*0.17f+0.5f));
				}
				CGP.transform.Find ("Popup_Star/RecordText").GetComponent<Text> ().text = (Mathf.RoundToInt(GameTime*100)/100f).ToString() + TextManager.sec;
				CGP.transform.Find ("Popup_Star/StageText").GetComponent<Text> ().text = (worldNumber + 1).ToString () + "-" + (lastStage [worldNumber] + 1).ToString ();
				GameTime = 0;
				if (AnswerSheetLength.Count > 0) {
					AnswerSheetLength.RemoveAt (0);
				}
				MainMenuVariables.MenuState = "clear";
				// A first clear raises bestStage, posts it one-based and retunes the next stage's
				// offset. wateradj runs here, before lastStage is incremented, so it works on the
				// cleared stage.
				if (lastStage [worldNumber] > UserInformation.bestStage [worldNumber]) {
					UserInformation.bestStage [worldNumber] = lastStage [worldNumber];
					switch(worldNumber){
					case 0:
						myGOO.PostScore ("<LEADERBOARD_ID_STAGE_1>", UserInformation.bestStage [worldNumber] + 1);
						break;
					case 1:
						myGOO.PostScore ("<LEADERBOARD_ID_STAGE_2>", UserInformation.bestStage [worldNumber] + 1);
						break;
					case 2:
						myGOO.PostScore ("<LEADERBOARD_ID_STAGE_3>", UserInformation.bestStage [worldNumber] + 1);
						break;
					case 3:
						myGOO.PostScore ("<LEADERBOARD_ID_STAGE_4>", UserInformation.bestStage [worldNumber] + 1);
						break;
					case 4:
						myGOO.PostScore ("<LEADERBOARD_ID_STAGE_5>", UserInformation.bestStage [worldNumber] + 1);
						break;
					}
					PPSerialization.Save ("bestStage", UserInformation.bestStage);
					wateradj (true);
				} 
				// The next run plays the following stage; the water is moved under the player
				// horizontally so it is in place when that stage starts.
				lastStage [worldNumber]++;
				PPSerialization.Save ("lastStage" + worldNumber.ToString (), lastStage [worldNumber]);
				water.transform.position = new Vector3 (player.transform.position.x, water.transform.position.y, player.transform.position.z);

				// Reaching stage index 15 in world w while worldProgress is w unlocks world w + 1
				// once; clearing 1-15 in world 0 sets progress to 1 and shows the world 2 popup.
				if (lastStage [worldNumber] == 15 & UserInformation.nowWorld == 0 & UserInformation.worldProgress == 0) {
					UserInformation.worldProgress = 1;
					world2Popup.SetActive (true);
					openPopup.text = TextManager.world+" 2 "+TextManager.opened;
					UserInformation.WorldAlert = true;
					PPSerialization.Save ("WorldAlert", UserInformation.WorldAlert);
					PPSerialization.Save ("worldProgress", UserInformation.worldProgress);
				}
				if (lastStage [worldNumber] == 15 & UserInformation.nowWorld == 1 & UserInformation.worldProgress == 1) {
					UserInformation.worldProgress = 2;
					world2Popup.SetActive (true);
					UserInformation.WorldAlert = true;
					PPSerialization.Save ("WorldAlert", UserInformation.WorldAlert);
					openPopup.text = TextManager.world+" 3 "+TextManager.opened;
					PPSerialization.Save ("worldProgress", UserInformation.worldProgress);
				}
				if (lastStage [worldNumber] == 15 & UserInformation.nowWorld == 2 & UserInformation.worldProgress == 2) {
					UserInformation.worldProgress = 3;
					world2Popup.SetActive (true);
					UserInformation.WorldAlert = true;
					PPSerialization.Save ("WorldAlert", UserInformation.WorldAlert);
					openPopup.text = TextManager.world+" 4 "+TextManager.opened;
					PPSerialization.Save ("worldProgress", UserInformation.worldProgress);
				}
				if (lastStage [worldNumber] == 15 & UserInformation.nowWorld == 3 & UserInformation.worldProgress == 3) {
					UserInformation.worldProgress = 4;
					world2Popup.SetActive (true);
					openPopup.text = TextManager.world+" 5 "+TextManager.opened;
					PPSerialization.Save ("worldProgress", UserInformation.worldProgress);
				}
				// Seen-tutorial flags are saved only on stage clears outside infinity.
				if(UserInformation.nowWorld != 100){
					PPSerialization.Save ("tutorial", UserInformation.tutorial);	
				}
				// Reloads the offset and failure count for the stage that is now current.
				AdjConst = PPSerialization.floatLoad ("AdjConst" + worldNumber.ToString () + "-" + lastStage [worldNumber].ToString ());
				TrialHistory = PPSerialization.intLoad ("TrialHistory" + worldNumber.ToString () + "-" + lastStage [worldNumber].ToString ());
				myCSLR.QuestWhenGameEnd (60f);
			}


			// Total time sums the saved best times of all 100 stages, counting missing ones as 0,
			// rounded to two decimals; once the world is finished it is also posted.
			float totalTimeIn = 0;
			for (int i = 0; i < 100; i++) {
				float record;
				if (PlayerPrefs.HasKey ("TimeRecord" + worldNumber.ToString () + "-" + i.ToString ())) {
					record = (float)PPSerialization.Load ("TimeRecord" + worldNumber.ToString () + "-" + i.ToString ());
				} else {
					record = 0;
				}
				totalTimeIn += record;
			}
			UserInformation.totalTime [UserInformation.nowWorld] = Mathf.RoundToInt (totalTimeIn * 100) / 100f;
			PPSerialization.Save ("totalTime", UserInformation.totalTime);
			if(UserInformation.bestStage[UserInformation.nowWorld] == 99){
				if (worldNumber == 0) {
					myGOO.Postfloat ("<LEADERBOARD_ID_TIME_1>",Mathf.RoundToInt (totalTimeIn * 100) / 100f);	
				}
				if (worldNumber == 1) {
					myGOO.Postfloat ("<LEADERBOARD_ID_TIME_2>",Mathf.RoundToInt (totalTimeIn * 100) / 100f);	
				}
				if (worldNumber == 2) {
					myGOO.Postfloat ("<LEADERBOARD_ID_TIME_3>",Mathf.RoundToInt (totalTimeIn * 100) / 100f);	
				}
				if (worldNumber == 3) {
					myGOO.Postfloat ("<LEADERBOARD_ID_TIME_4>",Mathf.RoundToInt (totalTimeIn * 100) / 100f);	
				}
				if (worldNumber == 4) {
					myGOO.Postfloat ("<LEADERBOARD_ID_TIME_5>",Mathf.RoundToInt (totalTimeIn * 100) / 100f);	
				}
			}
			break;
		// Turn: facing flips between x (0 degrees) and z (-90 degrees); the player does not move.
		case 100:
			UserInformation.turncount++;
			PPSerialization.Save ("turncount", UserInformation.turncount);
			if (playerTurned) {
				playerTurned = false;
				playerAnimator.SetTrigger ("RTurn");
				player.transform.eulerAngles = new Vector3 (0, 0, 0);	
			} else {
				playerTurned = true;
				playerAnimator.SetTrigger ("LTurn");
				player.transform.eulerAngles = new Vector3 (0, -90, 0);
			}
			mySound.MakeSound (4,1f);
			break;
		// Ladder: a particle half a unit below the next cell and the ladder's animation; the
		// player is not moved here.
		case 101:
			UserInformation.laddercount++;
			PPSerialization.Save ("laddercount", UserInformation.laddercount);
			mySound.MakeSound (5,1f);
			PMPM.MakeLadderParticle (tileList [0] - new Vector3 (0f, 0.5f, 0f));
			obstacleList [0].GetComponent<Animator> ().SetTrigger ("action");
			obstacleList.RemoveAt (0);
			break;
		case 102:
			mySound.MakeSound (2,0.8f);
			// World 3 only: a chick whose mesh is the cactus mesh counts as a cactus kill.
			if (worldNumber == 3 && obstacleList [0].transform.GetChild (0).GetComponent<MeshFilter> ().sharedMesh == cactusmesh) {
				UserInformation.cactuscount++;
				PPSerialization.Save ("cactuscount", UserInformation.cactuscount);
			}
			UserInformation.killcount++;
			PPSerialization.Save ("killcount", UserInformation.killcount);
			// The attack side is chosen at 50%, and the chick's z scale is set to match, mirroring
			// it for the right-side attack.
			if (Random.Range (0f, 1f) < 0.5f) {
				playerAnimator.SetTrigger ("AttackL");
				obstacleList [0].transform.localScale = new Vector3 (1, 1, 1);
			} else {
				playerAnimator.SetTrigger ("AttackR");
				obstacleList [0].transform.localScale = new Vector3 (1, 1, -1);
			}
			obstacleList [0].GetComponent<Animator> ().SetTrigger ("die");
			PMPM.MakeObstacleParticle (tileList [0]);
			obstacleList.RemoveAt (0);
			break;
		// Pop obstacle: with obstacle animation on, it is knocked away along x or z depending on
		// whether its y rotation is zero; otherwise it is squashed flat. A null entry still plays
		// the particle and move trigger.
		case 103: //poped out obstacle
			if (PopobstacleList [0] != null) {
				if(option.obstacleAnimation){
					Rigidbody popRigid = PopobstacleList [0].AddComponent<Rigidbody> ();
					popRigid.drag = 2f;
					if (Random.Range (0f, 1f) < 0.5f) {
						playerAnimator.SetTrigger ("AttackL");
						if (PopobstacleList[0].transform.rotation.eulerAngles.y != 0) {
							popRigid.AddForce (new Vector3 (-500f, 10f, 0));
						} else {
							popRigid.AddForce (new Vector3 (0, 10f, 500f));
						}
						popRigid.AddTorque (new Vector3 (0, -1000f, 0));
					} else {
						playerAnimator.SetTrigger ("AttackR");
						if (PopobstacleList[0].transform.rotation.eulerAngles.y != 0) {
							popRigid.AddForce (new Vector3 (500f, 10f, 0));
						} else {
							popRigid.AddForce (new Vector3 (0, 10f, -500f));
						}
						popRigid.AddTorque (new Vector3 (0, 1000f, 0));
					}
				}else{
					PopobstacleList[0].transform.localScale = new Vector3(1f, 0.1f, 1.5f);
				}
				PopobstacleList.RemoveAt (0);
			}
			PMPM.MakeObstacleParticle (tileList [0]);
			playerAnimator.SetTrigger ("Move");
			break;
		case 104: //Pop
			if (obstacleList [0] != null) {
				obstacleList [0].GetComponent<Animator> ().SetTrigger ("action");
				mySound.MakeSound (7,1f);
				obstacleList.RemoveAt (0);	
			}
			break;
		// Train pass: the centre rail (first of the pair) gets a rigidbody and is knocked away,
		// then the train plays its correct animation; both entries are removed.
		case 106: //Train
			if(obstacleList[0] != null){
				Rigidbody trainRigid = obstacleList [0].AddComponent<Rigidbody> ();
				trainRigid.drag = 2f;
				if (Random.Range (0f, 1f) < 0.5f) {
					playerAnimator.SetTrigger ("AttackL");
					if (obstacleList[0].transform.rotation.eulerAngles.y != 0) {
						trainRigid.AddForce (new Vector3 (-500f, 10f, 0));
					} else {
						trainRigid.AddForce (new Vector3 (0, 10f, 500f));
					}
					trainRigid.AddTorque (new Vector3 (0, -1000f, 0));
				} else {
					playerAnimator.SetTrigger ("AttackR");
					if (obstacleList[0].transform.rotation.eulerAngles.y != 0) {
						trainRigid.AddForce (new Vector3 (500f, 10f, 0));
					} else {
						trainRigid.AddForce (new Vector3 (0, 10f, -500f));
					}
					trainRigid.AddTorque (new Vector3 (0, 1000f, 0));
				}
				obstacleList.RemoveAt (0);
				obstacleList [0].GetComponent<Animator> ().SetTrigger ("correct");
				obstacleList.RemoveAt (0);	
			}
			break;
		case 107: //Hurdle
			mySound.MakeSound(1,1f);
			player.transform.position = tileList [0];
			playerAnimator.SetTrigger ("Hurdle");
			tileList.RemoveAt (0);
			break;
		// Catbox: its action plays, it is removed and the hidden chick pushed after it is shown;
		// the attack is left-sided with a 45% chance.
		case 108: //Catbox
			if (CoinToss (0.45f)) {
				playerAnimator.SetTrigger ("AttackL");
			} else {
				playerAnimator.SetTrigger ("AttackR");
			}
			obstacleList [0].GetComponent<Animator> ().SetTrigger ("action");
			obstacleList.RemoveAt (0);
			obstacleList [0].SetActive (true);
			mySound.MakeSound (6, 1f);
			break;
		// Boards the head obstacle: it is parented to the player's model, and the player moves to
		// the next cell, raised by 0.15.
		case 110:
			player.transform.position = tileList [0] + new Vector3 (0f, 0.15f, 0f);
			playerAnimator.SetTrigger ("Geton");
			obstacleList [0].transform.SetParent(player.transform.GetChild (0));
			tileList.RemoveAt (0);
			break;
		case 111:
			player.transform.position = tileList [0] + new Vector3 (0f, 0.15f, 0f);
			playerAnimator.SetTrigger ("Slide");
			tileList.RemoveAt (0);
			break;
		// Dismount: the ridden obstacle is unparented and knocked away with the same force pattern
		// as the train rail.
		case 112:
			player.transform.position = tileList [0];
			playerAnimator.SetTrigger ("Hurdle");
			Rigidbody rideRigid = obstacleList [0].AddComponent<Rigidbody> ();
			rideRigid.drag = 2f;
			if (Random.Range (0f, 1f) < 0.5f) {
				if (obstacleList[0].transform.rotation.eulerAngles.y != 0) {
					rideRigid.AddForce (new Vector3 (-500f, 10f, 0));
				} else {
					rideRigid.AddForce (new Vector3 (0, 10f, 500f));
				}
				rideRigid.AddTorque (new Vector3 (0, -1000f, 0));
			} else {
				playerAnimator.SetTrigger ("AttackR");
				if (obstacleList[0].transform.rotation.eulerAngles.y != 0) {
					rideRigid.AddForce (new Vector3 (500f, 10f, 0));
				} else {
					rideRigid.AddForce (new Vector3 (0, 10f, -500f));
				}
				rideRigid.AddTorque (new Vector3 (0, 1000f, 0));
			}
			obstacleList [0].transform.SetParent (null);
			obstacleList.RemoveAt (0);
			tileList.RemoveAt (0);
			break;
		// Elevator: after the step, the elevator is carried by the player's model with its world
		// rotation reset to zero.
		case 200: //almost elevator
			MovePlayer ();
			obstacleList [0].transform.SetParent (player.transform.GetChild (0));
			obstacleList [0].transform.eulerAngles = new Vector3 (0, 0, 0);
			break;
		// Rises two hps in place; the path was raised three hps when this piece was built.
		case 201: //air tile
			player.transform.position = player.transform.position + new Vector3 (0f, option.hps * 2, 0);
			playerAnimator.SetTrigger ("Elevator");
			break;
		// Leaves the elevator where the player stands and steps onto the landing sheet.
		case 202: //conquer air tile
			obstacleList[0].transform.SetParent(null);
			obstacleList[0].transform.position = player.transform.position;
			obstacleList.RemoveAt (0);
			MovePlayer ();
			break;
		// Picks up the stool: it rides 0.5 above the model's origin and is kept in equipment until
		// platform code 400.
		case 300:
			obstacleList [0].transform.SetParent (player.transform.GetChild (0));
			mySound.MakeSound (8,1f);
			obstacleList [0].transform.localPosition = new Vector3 (0f, 0.5f, 0f);
			equipment = obstacleList [0];
			obstacleList.RemoveAt (0);
			break;
		// Drops the carried stool two hps below the next cell, facing the current axis, and
		// forgets it; equipment must have been set by an earlier 300.
		case 400:
			equipment.transform.SetParent (null);
			mySound.MakeSound (9,1f);
			equipment.transform.position = tileList [0] - new Vector3 (0, option.hps * 2, 0f);
			if (!playerTurned) {
				equipment.transform.eulerAngles = Vector3.zero;
			} else {
				equipment.transform.eulerAngles = new Vector3 (0, 90, 0);
			}
			equipment.transform.localScale = Vector3.one;
			equipment.GetComponent<Animator> ().SetTrigger ("action");
			equipment = null;
			break;
		}
	}

	/// <summary>
	/// Looks five codes ahead, before the head is removed. When that code is 103 and the sheet
	/// holds more than six codes, the first pop obstacle not yet tagged poped plays its action and
	/// is tagged, so pop obstacles rise five steps before they are reached. An untagged entry must
	/// exist.
	/// </summary>
	void ActionOnStep(){
		if (AnswerSheet.Count > 6 && AnswerSheet [5] == 103) {
			int oidx = 0;
			while (PopobstacleList [oidx].tag == "poped") {
				oidx++;
			}
			PopobstacleList [oidx].GetComponent<Animator> ().SetTrigger ("action");
			PopobstacleList [oidx].tag = "poped";
		}
	}

	/// <summary>
	/// nowFrame is the number of frames since the previous input, so 60/nowFrame is the input rate
	/// at 60 frames per second. It is clamped to 2 to 8, mapped to about 0 to 1 by /6 - 0.333, and
	/// blended in with weight 0.3. Ten frames give 6, which maps to 0.667 and lifts cpsPower from 0
	/// to 0.2.
	/// </summary>
	void cpsPowerUpdate(){
		cpsPower = (cpsPower*0.7f) + 0.3f*((Mathf.Clamp(60f/nowFrame, 2f, 8f))/6f - 0.333f);
	}

	/// <summary>
	/// Runs each play frame: counts frames, decays cpsPower by 0.8% per frame, and maps Right arrow
	/// to false and Left arrow to true; only Right arrow starts the clock. MakeTile then tops tiles
	/// back up to 35, and infinity mode refills codes when fewer than 300 remain.
	/// </summary>
	void CheckAnswer2(){
		nowFrame ++;
		cpsPower *= 0.992f;
		if (Input.GetKeyDown (KeyCode.RightArrow)) {
			cpsPowerUpdate ();
			RealStart = true;
			AnswerJudge (false);
			nowFrame = 0;
		} else if (Input.GetKeyDown (KeyCode.LeftArrow)) {
			cpsPowerUpdate ();
			AnswerJudge (true);
			nowFrame = 0;
		}
		MakeTile (35);
		if (infinitymode && AnswerSheet.Count < 300) {
			AddAnswers1 (400);
		}
	}

	/// <summary>
	/// Button form of Right arrow: starts the run if needed and judges false, but only once more
	/// than FrameLimit frames have passed since the last input.
	/// </summary>
	public void Jkey(){
		if (!RealStart) {
			RealStart = true;
		}
		if (nowFrame > FrameLimit) {
			AnswerJudge (false);
			nowFrame = 0;
		}
	}

	/// <summary>
	/// Button form of Left arrow with the same frame limit; unlike Left arrow, it also starts the
	/// run.
	/// </summary>
	public void Spacekey(){
		if (!RealStart) {
			RealStart = true;
		}
		if (nowFrame > FrameLimit) {
			AnswerJudge (true);
			nowFrame = 0;
		}
	}

	/// <summary>
	/// Failure bookkeeping. In stage mode, a failure on a stage not yet cleared lowers its offset
	/// through wateradj(false), and playone or playthree counts the attempt depending on whether
	/// the stage has no medal, or one or two. Infinity mode saves world 100 as the current world.
	/// </summary>
	public void GameOver(){
		if(!infinitymode){
			if (lastStage [worldNumber] > UserInformation.bestStage [worldNumber]) {
				wateradj (false);
			} 
			int ifmedal = PPSerialization.intLoad ("Medal"+worldNumber.ToString()+"-"+lastStage[worldNumber].ToString());
			if (ifmedal == 0) {
				int plays = PPSerialization.intLoad ("playone" + (worldNumber*100 + lastStage [worldNumber]).ToString ());
				PPSerialization.Save ("playone" + (worldNumber*100 + lastStage [worldNumber]).ToString (), plays+1);
			} else if (ifmedal < 3) {
				int plays = PPSerialization.intLoad ("playthree" + (worldNumber*100 + lastStage [worldNumber]).ToString ());
				PPSerialization.Save ("playthree" + (worldNumber*100 + lastStage [worldNumber]).ToString (), plays+1);
			}
		}else{
			PPSerialization.Save ("nowWorld", 100);
		}
		EndPanel.SetActive (true);
	}

	/// <summary>
	/// Per-stage offset added to the target input rate; wateradj lowers the saved value by 0.01
	/// after each failure and sets the next stage's value on a first clear.
	/// </summary>
	public float AdjConst;

	/// <summary>
	/// Failures recorded for the current stage.
	/// </summary>
	public int TrialHistory;

	public float maxLife;
	public float earnedLife;
	/// <summary>
	/// earnedLife times the target rate, so answering at exactly the target rate keeps lifeGauge
	/// steady.
	/// </summary>
	public float gaugeSpeed;
	/// <summary>
	/// Headroom between player and water: starts at maxLife, gains earnedLife per correct input,
	/// drains by gaugeSpeed per second and is capped at maxLife in the drain step.
	/// </summary>
	public float lifeGauge;
	float nowWatergoal;

	/// <summary>
	/// Infinity drain. The rate comes from InfinityCPS using the last point below the score: score
	/// 375 lies between (250, 5.5) and (500, 8) and gives 6.75, score 0 gives 3.5, and any score
	/// past 1000 gives 11. The water follows the player horizontally and moves 10% per frame toward
	/// lifeGauge below it; the run ends once the player is more than 0.5 below the water.
	/// </summary>
	public void moveWaterInf(){
		if(RealStart){
			int ed=0;
			float cps = 0;
			for(int i=0;i<InfinityCPS.Count;i++){
				if(InfinityCPS[i].x < score){
					ed = i;
				}
			}
			if (ed == InfinityCPS.Count - 1) {
				cps = InfinityCPS [ed].y;
			}else{
				cps = Mathf.Lerp (InfinityCPS[ed].y,InfinityCPS[ed+1].y, (score - InfinityCPS[ed].x)/(InfinityCPS[ed+1].x - InfinityCPS[ed].x));
			}
			gaugeSpeed = earnedLife*cps;
			lifeGauge -= gaugeSpeed*Time.deltaTime;
			float tm = (player.transform.position.y - lifeGauge);
			life = lifeGauge * 6f / 11f - 12f / 11f;
			water.transform.position = Vector3.Lerp (water.transform.position, new Vector3 (player.transform.position.x, tm, player.transform.position.z), 0.1f);
			if (player.transform.position.y < water.transform.position.y - 0.5f) {
				StartCoroutine (DelayGameOver(0));
			}else if(lifeGauge > maxLife){
				lifeGauge = maxLife;
			}
		}
	}

	/// <summary>
	/// Stage drain: the rate is the stage target plus AdjConst, capped at 7.01. The water's height
	/// moves 30% per frame toward the player's height minus lifeGauge (at most maxLife) even while
	/// the clock is stopped, but the drain and the sink check run only once the run has started.
	/// </summary>
	public void moveWater2(){
		if(RealStart & MainMenuVariables.MenuState == "play"){
			gaugeSpeed  = earnedLife*Mathf.Min(7.01f, ClickPerSec[lastStage[worldNumber]] + AdjConst);
			lifeGauge -= gaugeSpeed*Time.deltaTime;
			life = lifeGauge * 6f / 11f - 12f / 11f;
			if (player.transform.position.y < water.transform.position.y - 0.5f) {
				StartCoroutine (DelayGameOver(0));
			}else if(lifeGauge > maxLife){
				lifeGauge = maxLife;
			}
		}
		float tm = (player.transform.position.y - Mathf.Min(maxLife, lifeGauge));
		water.transform.position = Vector3.Lerp (water.transform.position, new Vector3 (water.transform.position.x, tm, water.transform.position.z), 0.3f);
	}

	/// <summary>
	/// Reloads scene 0.
	/// </summary>
	public void loaddd(){
		Application.LoadLevel (0);
	}

	/// <summary>
	/// Started by retry when option.autoClick is set. autoTimer gains frame time, and each time it
	/// is positive one Jkey press fires and 1/autoClickSpeed seconds are subtracted, giving about
	/// autoClickSpeed presses per second, subject to Jkey's frame limit. The loop has no exit of
	/// its own.
	/// </summary>
	IEnumerator AutoAnswer(){
		while (true) {
			autoTimer += Time.deltaTime;
			yield return null;
			if (autoTimer > 0) {
				autoTimer -= 1f / option.autoClickSpeed;
				Jkey ();
			}
		}
	}

	/// <summary>
	/// Each helper adds a rigidbody and a convex MeshCollider; Unity needs the collider convex on a
	/// non-kinematic rigidbody.
	/// </summary>
	void MakeObjectPhysics(GameObject go){
		go.AddComponent<Rigidbody> ();
		MeshCollider mc = go.AddComponent<MeshCollider> ();
		mc.convex = true;
	}

	/// <summary>
	/// With rnd, each force axis is scaled by 0.8 to 1.2, the result is normalised and multiplied
	/// by power; without rnd, the force is applied as given and power is ignored.
	/// </summary>
	void MakeObjectPhysics(GameObject go, Vector3 force, float power, bool rnd){
		Rigidbody rigid = go.AddComponent<Rigidbody> ();
		MeshCollider mc = go.AddComponent<MeshCollider> ();
		mc.convex = true;
		if (rnd) {
			force = power * Vector3.Normalize (new Vector3 (force.x * Random.Range (0.8f, 1.2f), force.y * Random.Range (0.8f, 1.2f), force.z * Random.Range (0.8f, 1.2f)));
		}
		rigid.AddForce (force);
	}

	/// <summary>
	/// Sets the starting velocity directly, rather than applying a force.
	/// </summary>
	void MakeObjectPhysics_v(GameObject go, Vector3 velo){
		Rigidbody rigid = go.AddComponent<Rigidbody> ();
		MeshCollider mc = go.AddComponent<MeshCollider> ();
		mc.convex = true;
		rigid.velocity = velo;
	}

	/// <summary>
	/// Sets the starting angular velocity directly.
	/// </summary>
	void MakeObjectPhysics_w(GameObject go, Vector3 ww){
		Rigidbody rigid = go.AddComponent<Rigidbody> ();
		MeshCollider mc = go.AddComponent<MeshCollider> ();
		mc.convex = true;
		rigid.angularVelocity = ww;
	}

	float autoTimer = 0;

	/// <summary>
	/// Steps the stage index back by one, undoing the increment made on clear, so the cleared stage
	/// is played again; the key is built from nowWorld while the array is indexed by worldNumber,
	/// which retry keeps equal.
	/// </summary>
	public void ZZRetryButton(){
		lastStage [worldNumber]--;
		PPSerialization.Save ("lastStage"+UserInformation.nowWorld.ToString(), lastStage [worldNumber]);
	}

	/// <summary>
	/// Starts play: shows the input keys, points the camera at the object named PLAYER and resets
	/// GameTime.
	/// </summary>
	public void ZZZShowKeys(){
		keys.SetActive (true);
		myCamS.player = GameObject.Find ("PLAYER");
		MainMenuVariables.MenuState = "play";
		GameTime = 0;
	}

	/// <summary>
	/// Optional callback that MovePlayer runs after each step.
	/// </summary>
	public delegate void MoveAnim();

	/// <summary>
	/// Starts the final-stage ending for worlds 0 to 4; any other world plays none.
	/// </summary>
	public void EndingAnim(){
		switch(worldNumber){
		case 0:
			StartCoroutine (Ending0 ());
			break;
		case 1:
			StartCoroutine (Ending1 ());
			break;
		case 2:
			StartCoroutine (Ending2 ());
			break;
		case 3:
			StartCoroutine (Ending3 ());
			break;
		case 4:
			StartCoroutine (Ending4 ());
			break;
		}
	}

	/// <summary>
	/// Walks nine steps at shrinking intervals of 0.3/sqrt(i + 1) s. Then, in 15 bursts, it
	/// launches the ending block's children upward in batches of 1, 2, 3, 4 and then 5, which uses
	/// children 0 to 64, each needing a Rigidbody; speed and spread grow with the burst number. It
	/// ends by attaching the egg child 0.84 above the player and showing the ending panel.
	/// </summary>
	IEnumerator Ending0(){
		Vector3 dir = new Vector3 (0f, 0f, 0.5f);
		if (!turned) {
			dir = new Vector3 (0.5f, 0f, 0f);
		}
		for(int i=0;i<9;i++){
			yield return new WaitForSeconds(0.3f/Mathf.Sqrt(i+1));
			player.transform.position += dir;
			playerAnimator.SetTrigger ("Move");
		}
		int eidx = 0;
		for(int i=0;i<15;i++){

			yield return new WaitForSeconds(0.1f);
			for(int k=eidx;k<eidx + Mathf.Min(5, i+1);k++){
				endingBlock.transform.GetChild(k).GetComponent<Rigidbody>().velocity = new Vector3(Random.Range(-0.9f-i*0.5f,0.9f+i*0.5f),15+i*2,Random.Range(-0.9f-i*0.5f,0.9f+i*0.5f));
			}
			eidx+=Mathf.Min(5, i+1);
			if(CoinToss (0.5f)){
				playerAnimator.SetTrigger ("AttackL");
			}else{
				playerAnimator.SetTrigger ("AttackR");
			}
			yield return new WaitForSeconds(0.1f);
			player.transform.position += dir;
			playerAnimator.SetTrigger ("Move");
		}
		for(int i=0;i<5;i++){
			yield return new WaitForSeconds(0.3f + i*0.1f);
			player.transform.position += dir;
			playerAnimator.SetTrigger ("Move");
		}
		yield return new WaitForSeconds(1.5f);
		for(int i=0;i<6;i++){
			yield return new WaitForSeconds(0.5f);
			playerAnimator.SetTrigger ("Happy");
		}
		for(int i=0;i<1;i++){
			yield return new WaitForSeconds(0.5f);
			player.transform.position += dir;
			playerAnimator.SetTrigger ("Move");
		}
		yield return new WaitForSeconds(0.5f);
		GameObject thisegg = endingBlock.transform.Find ("egg").gameObject;
		thisegg.transform.position = player.transform.position + new Vector3(0, 0.84f, 0);
		thisegg.transform.SetParent(player.transform.GetChild (0));
		playerAnimator.SetTrigger ("AttackR");
		yield return new WaitForSeconds(0.5f);
		for(int i=0;i<5;i++){
			yield return new WaitForSeconds(0.5f);
			player.transform.position += dir;
			playerAnimator.SetTrigger ("Move");
		}
		yield return new WaitForSeconds(0.5f);
		thisegg.GetComponent<Animator>().SetTrigger("action");
		yield return new WaitForSeconds(2f);
		endingPanel.SetActive (true);
	}

	/// <summary>
	/// Each of seven steps triggers two more children of the ending block, then three quick pairs
	/// follow, so children 0 to 19 need Animators.
	/// </summary>
	IEnumerator Ending1(){
		Vector3 dir = new Vector3 (0f, 0f, 0.5f);
		if (!turned) {
			dir = new Vector3 (0.5f, 0f, 0f);
		}
		int child = 0;
		for(int i=0;i<7;i++){
			yield return new WaitForSeconds(0.5f);
			player.transform.position += dir;
			playerAnimator.SetTrigger ("Move");
			endingBlock.transform.GetChild (child).GetComponent<Animator> ().SetTrigger ("action");
			child++;
			endingBlock.transform.GetChild (child).GetComponent<Animator> ().SetTrigger ("action");
			child++;
		}
		for(int i=0;i<3;i++){
			yield return new WaitForSeconds(0.1f);
			endingBlock.transform.GetChild (child).GetComponent<Animator> ().SetTrigger ("action");
			child++;
			endingBlock.transform.GetChild (child).GetComponent<Animator> ().SetTrigger ("action");
			child++;
		}
		yield return new WaitForSeconds(1.5f);
		for(int i=0;i<6;i++){
			yield return new WaitForSeconds(0.5f);
			playerAnimator.SetTrigger ("Happy");
		}
		yield return new WaitForSeconds(1f);
		endingBlock.GetComponent<Animator>().SetTrigger("action");
		yield return new WaitForSeconds(5f);
		endingPanel.SetActive (true);
	}

	/// <summary>
	/// After the walk and cheering, the player is parented to the block's second child, so the
	/// block's action animation carries it.
	/// </summary>
	IEnumerator Ending2(){
		Vector3 dir = new Vector3 (0f, 0f, 0.5f);
		if (!turned) {
			dir = new Vector3 (0.5f, 0f, 0f);
		}
		for(int i=0;i<11;i++){
			yield return new WaitForSeconds(0.5f/Mathf.Sqrt(i+1));
			player.transform.position += dir;
			playerAnimator.SetTrigger ("Move");
		}
		yield return new WaitForSeconds(1.5f);
		for(int i=0;i<6;i++){
			yield return new WaitForSeconds(0.5f);
			playerAnimator.SetTrigger ("Happy");
		}
		yield return new WaitForSeconds(1.5f);
		for(int i=0;i<6;i++){
			yield return new WaitForSeconds(Random.Range(0f, 0.4f));
			if(CoinToss(0.5f)){
				playerAnimator.SetTrigger ("AttackR");
			}else{
				playerAnimator.SetTrigger ("AttackL");
			}
		}
		yield return new WaitForSeconds(1f);
		player.transform.SetParent (endingBlock.transform.GetChild (1));
		endingBlock.GetComponent<Animator>().SetTrigger("action");
		yield return new WaitForSeconds(5f);
		endingPanel.SetActive (true);
	}

	/// <summary>
	/// Short walk at shrinking intervals, cheering, then the block's action animation.
	/// </summary>
	IEnumerator Ending3(){
		Vector3 dir = new Vector3 (0f, 0f, 0.5f);
		if (!turned) {
			dir = new Vector3 (0.5f, 0f, 0f);
		}
		for(int i=0;i<9;i++){
			yield return new WaitForSeconds(0.4f/Mathf.Sqrt(i+1));
			player.transform.position += dir;
			playerAnimator.SetTrigger ("Move");
		}
		yield return new WaitForSeconds(1.5f);
		for(int i=0;i<6;i++){
			yield return new WaitForSeconds(0.5f);
			playerAnimator.SetTrigger ("Happy");
		}
		yield return new WaitForSeconds(1f);
		endingBlock.GetComponent<Animator>().SetTrigger("action");
		yield return new WaitForSeconds(3f);
		endingPanel.SetActive (true);
	}

	/// <summary>
	/// Parents the player to the ending block, swaps its model's mesh and materials for those of
	/// the block's second child, then moves it through fixed local positions.
	/// </summary>
	IEnumerator Ending4(){
		Vector3 dir = new Vector3 (0f, 0f, 0.5f);
		if (!turned) {
			dir = new Vector3 (0.5f, 0f, 0f);
		}
		yield return new WaitForSeconds(1.5f);
		for(int i=0;i<6;i++){
			yield return new WaitForSeconds(0.5f);
			playerAnimator.SetTrigger ("Happy");
		}
		yield return new WaitForSeconds(1f);

		player.transform.SetParent(endingBlock.transform);
		GameObject source = endingBlock.transform.GetChild (1).gameObject;
		Mesh mesh = source.GetComponent<MeshFilter> ().sharedMesh;
		Material[] materials = source.GetComponent<MeshRenderer> ().sharedMaterials;
		player.transform.GetChild (0).GetComponent<MeshRenderer> ().materials = materials;
		player.transform.GetChild (0).GetComponent<MeshFilter> ().mesh = mesh;
		player.transform.localPosition = new Vector3 (-3.717f, 0f, 0.5f);
		playerAnimator.SetTrigger ("Move");
		yield return new WaitForSeconds(0.3f);
		player.transform.localPosition = new Vector3 (-2.717f, 0f, -0.5f);
		playerAnimator.SetTrigger ("Move");
		yield return new WaitForSeconds(0.3f);
		player.transform.localPosition = new Vector3 (-1.717f, 0f, 0.5f);
		playerAnimator.SetTrigger ("Move");
		yield return new WaitForSeconds(0.3f);
		player.transform.localPosition = new Vector3 (-0.717f, 0f, -0.5f);
		playerAnimator.SetTrigger ("Move");
		yield return new WaitForSeconds(0.3f);
		player.transform.localPosition = new Vector3 (0.3f, 0f, 0f);
		playerAnimator.SetTrigger ("Move");
		yield return new WaitForSeconds(0.3f);
		player.transform.localPosition = new Vector3 (1.8f, 0f, 0f);
		playerAnimator.SetTrigger ("Goal");
		yield return new WaitForSeconds(0.4f);
		player.transform.localPosition = new Vector3 (3.3f, 0f, 0f);
		playerAnimator.SetTrigger ("Goal");
		yield return new WaitForSeconds(0.4f);
		player.transform.localPosition = new Vector3 (4.8f, 0f, 0f);
		playerAnimator.SetTrigger ("Goal");
		yield return new WaitForSeconds(0.4f);
		endingPanel.SetActive (true);
	}

	/// <summary>
	/// Fires trigger on anim after delay seconds.
	/// </summary>
	IEnumerator AnimReservation(Animator anim, string trigger, float delay){
		yield return new WaitForSeconds (delay);
		anim.SetTrigger (trigger);
	}

	/// <summary>
	/// Turns go on after delay seconds and plays sound 16; used for the star reveal.
	/// </summary>
	IEnumerator EnableReservation(GameObject go, float delay){
		yield return new WaitForSeconds (delay);
		go.SetActive (true);
		mySound.MakeSound (16, 0.5f);
	}

	/// <summary>
	/// Destroying the block makes the next final stage instantiate a fresh one.
	/// </summary>
	public void zzzHomeButton(){
		Destroy (endingBlock);
	}

	/// <summary>
	/// Retunes the rate offset. On failure (goalin false), the stage's failure count rises and its
	/// saved offset drops by 0.01. On a clear of a stage past index 5, the tries of this and the
	/// two previous stages are compared with an aim that grows with the stage, and the next stage's
	/// offset is lowered for too many tries or raised for too few, by up to 0.3.
	/// </summary>
	public void wateradj(bool goalin){
		float SuggestValue = 0;
		int recentTries = 0;
		Debug.Log (ClickPerSec [lastStage [worldNumber]] + AdjConst);
		AdjConst = PPSerialization.floatLoad ("AdjConst" + worldNumber.ToString () + "-" + lastStage [worldNumber].ToString ());
		TrialHistory = PPSerialization.intLoad ("TrialHistory" + worldNumber.ToString () + "-" + lastStage [worldNumber].ToString ());
		if (!goalin) {
			TrialHistory++;
			PPSerialization.Save ("TrialHistory" + worldNumber.ToString () + "-" + lastStage [worldNumber].ToString (),TrialHistory);
			float previous = PPSerialization.floatLoad ("AdjConst" + worldNumber.ToString () + "-" + lastStage [worldNumber].ToString ());
			PPSerialization.Save ("AdjConst" + worldNumber.ToString () + "-" + lastStage [worldNumber].ToString (),previous-0.01f);
		} else {
			SuggestValue = AdjConst;
			if (lastStage [worldNumber] > 5) {
				// aim = clamp(3(5.2 ln s - 8.5), 9, 40): about 10.4 at stage 10, 21.2 at stage 20,
				// and 9 at stage 6. With aim 10.4, 15 tries give a ratio of 1.44 and lower the
				// value by 0.13, while 7 tries give aim/7 = 1.49 and raise it by 0.15.
				float aim = Mathf.Clamp (3 * (5.2f * Mathf.Log (lastStage [worldNumber]) - 8.5f), 9, 40);
				for (int i = 0; i < 3; i++) {
					recentTries += PPSerialization.intLoad ("TrialHistory" + worldNumber.ToString () + "-" + (lastStage [worldNumber] - i).ToString ());
				}
				if (recentTries / aim > 1) {
					SuggestValue -= 0.3f * Mathf.Clamp01 (recentTries / aim - 1);
				}
				if (recentTries / aim < 1) {
					// With zero tries recentTries is 0 and aim/0 is infinite, which Clamp01 caps
					// at 1, so the rise is the full 0.3.
					SuggestValue += 0.3f * Mathf.Clamp01 (aim / recentTries - 1);
				}
				// Caps the offset so the current stage's target plus the offset stays at most
				// 7.01, then saves it for the next stage.
				SuggestValue = Mathf.Min (7.01f - ClickPerSec [lastStage [worldNumber]], SuggestValue);
				PPSerialization.Save ("AdjConst" + worldNumber.ToString () + "-" + (lastStage [worldNumber] + 1).ToString (), SuggestValue);
				Debug.Log ("Evaluate const " + recentTries.ToString () + "/" + Mathf.RoundToInt (aim).ToString ());
				Debug.Log ("CPS DELTA CHANGED : " + SuggestValue);
			}
		}
		AdjConst = SuggestValue;
	}

	/// <summary>
	/// Clears per-run state before retry builds a new run: lists are replaced, counters zeroed, the
	/// ending block hidden, every object tagged temp destroyed and the pools reset. The menu state
	/// drops to ready unless it is menu.
	/// </summary>
	public void resetVariables(){ 
		if (MainMenuVariables.MenuState != "menu") {
			MainMenuVariables.MenuState = "ready";
		}
		GameTime = 0;
		AnswerSheetLength = new List<int> ();
		cpsPower = 0;
		flagcount = 0;
		queList = new List<QueClass> ();
		life = 0;
		DontGoUp = false;
		tileList = new List<Vector3> ();
		obstacleList = new List<GameObject> ();
		BoolSheet = new List<bool> ();
		AnswerSheet = new List<int> ();
		lastIdx = 0;
		RealStart = false;
		decoTileHeight = 0;
		decocount = 0;
        decoreservation = 0;
		autoTimer = 0;
		nowFrame = 0;
		splashed = false;
		turned = false;
		playerTurned = false;
		cloud = new List<GameObject> ();
		CloudList = new List<GameObject> ();
		CloudDist = 0;
		if (endingBlock != null) {
			endingBlock.SetActive (false);
		}
		GameObject[] temps = GameObject.FindGameObjectsWithTag ("temp");
		foreach (GameObject temp in temps) {
			Destroy (temp);
		}
		endingBlockmade = false;
		clouded = new bool[2] {false, false};
		resetGo ();
	}
		
	/// <summary>
	/// Height of the current decoration row; see DecoTile.
	/// </summary>
	float decoTileHeight = 0;
	/// <summary>
	/// Number of DecoTile calls still to skip before placing again; a negative value means free.
	/// </summary>
	int decocount = 0;
    int decoreservation = 0;
    /// <summary>
    /// Set by flat pieces so the next piece cancels the climb; see MakeTile.
    /// </summary>
    bool DontGoUp;
	/// <summary>
	/// Scratch out-slot for pool draws, read right after each Revolving call.
	/// </summary>
	GameObject tempobst;
	/// <summary>
	/// For each side (0 and 1), whether the previous cell got a cloud.
	/// </summary>
	bool[] clouded = new bool[2] {false, false};
	public CharScroller myCSLR;
	public float StampParticle_time = 0;
	public MoveAnim moveAnim;
	public List<GameObject> strongObstacleList;
	public ParticleMaker PMPM;
	/// <summary>
	/// Stool carried between codes 300 and 400.
	/// </summary>
	GameObject equipment;

	/// <summary>
	/// True while the run clock and drain are active; set by the first input, and cleared on death,
	/// on clear, by some tutorials and near the end of a warp.
	/// </summary>
	public bool RealStart = false;
	public GameObject ADpanel;
    public GameObject EndPanel;
    public GameObject water;
    public GameObject CGP;
    public GameObject clearPanel;
	public GameObject playPanel;
	public GameObject keys;
    public GameObject WorldScroll;
	public GameObject endingPanel;
}
