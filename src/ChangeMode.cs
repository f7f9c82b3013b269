/*
 * Generates tile sequences for five game modes and stores them in the scene as MapData objects.
 * MakeData runs when the attached UI element is pressed. For each mode it fills the Trend tables,
 * calls BuildMap to write one flat list of integer tile codes for a whole world, then cuts that
 * list at each 97 marker into one MapData per stage and adds world-level MapData. BuildMap samples
 * the tables through LerpFloat at the current stageCount and appends tiles through the small tile
 * methods, which share AnswerSheet, the walk, line and plain-run counters, and the turn parity
 * realturn. SetValueNBuildMap is a separate generator with its own fixed tables that returns the
 * shared list.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using UnityEngine.EventSystems;
public class ChangeMode : MonoBehaviour,IPointerDownHandler {


	/// <summary>
	/// Flat stream of integer tile codes for the whole world; normalTile writes 0, and StageFinish
	/// writes 97 as the end-of-stage marker that MakeData splits on.
	/// </summary>
	List<int> AnswerSheet = new List<int>();
	int WorldLength;
	/// <summary>
	/// Each Trend table maps a stage index (x) to a value (y); LerpFloat assumes x rises from entry
	/// to entry.
	/// </summary>
	List<Vector2> Trend_turnWeight;
	List<Vector2> Trend_hillHeight;
	List<Vector2> Trend_objectPercent;
	List<Vector2> Trend_chickenWeight;
	List<Vector2> Trend_bridgeWeight;
	List<Vector2> Trend_stageLength;
	List<Vector2> Trend_normalLimit;
	List<Vector2> Trend_lineLimit;
	/// <summary>
	/// Holds 400 while a raise (300) is open, so the next raiseboxTile writes the matching 400 and
	/// StageFinish knows to close it.
	/// </summary>
	List<int> possibleRelieve = new List<int>();
	/// <summary>
	/// Only copied into the world MapData; this class never samples it.
	/// </summary>
	List<Vector2> Trend_cps;


	/// <summary>
	/// Stage thresholds: turns before [0] get a trailing plain tile, bridges before [1] are always
	/// single, and bridges before [2] get a trailing plain tile.
	/// </summary>
	List<int> UnlockPattern;
	List<int> UnlockObjectSkin;

	/// <summary>
	/// walkCount counts tiles in the current stage against stageLength; lineCount counts tiles
	/// since the last turn against lineLimit; normalCount counts plain tiles in a row against
	/// normalLimit.
	/// </summary>
	int walkCount=0;
	int stageCount=0;
	int normalCount=0;
	int lineCount=0;
	/// <summary>
	/// Turn parity, flipped by every turn and by the 502 portal; true means an odd number of turns
	/// have been laid since the build began.
	/// </summary>
	bool realturn = false;
	public int modNum;

	public void OnPointerDown(PointerEventData eventdata){
		MakeData();
	}
	/// <summary>
	/// True with probability about t; chaining calls with t = 1/n, 1/(n-1), …, 1 gives n branches
	/// equal odds.
	/// </summary>
	bool cointoss(float t){
		bool A = false;
		if (UnityEngine.Random.Range(0.0f, 1.0f) < t) {
			A=true;
		}
		return A;
	}
	/// <summary>
	/// Builds from stage stagestart up to goal with its own fixed tables; each loop pass makes one
	/// tile decision and then advances stageCount, unlike BuildMap, which advances only at a stage
	/// end. It returns the AnswerSheet field itself, so a later build clears and refills the list
	/// the caller holds.
	/// </summary>
	public List<int> SetValueNBuildMap(int stagestart, int goal){
		Trend_hillHeight = new List<Vector2> () {
			new Vector2(0,0), 
			new Vector2(10,10), 
			new Vector2(WorldLength,20),
		};
		Trend_objectPercent = new List<Vector2> () {
			new Vector2(0,40), new Vector2(50,50), new Vector2(100,60),new Vector2(150,70),new Vector2(200,80),new Vector2(250,90),
		};

		Trend_turnWeight = new List<Vector2> () {
			new Vector2(0,2), new Vector2(100,15), new Vector2(150,20),new Vector2(300,28),new Vector2(350,33),new Vector2(500,36),
		};

		Trend_chickenWeight = new List<Vector2> () {
			new Vector2(0,10),
		};
		Trend_bridgeWeight = new List<Vector2> () {
			new Vector2(0,10),
		};

		Trend_normalLimit = new List<Vector2> () {
			new Vector2(0,4),
			new Vector2 (50, 3),
		};
		Trend_lineLimit = new List<Vector2> () {
			new Vector2(0,13),
			new Vector2 (100, 8),
		};

		UnlockPattern = new List<int> () {
			100,50,150,
		};
		UnlockObjectSkin = new List<int> () {
			0, 50,100,150,200,250,
		};

		normalCount = 0;
		lineCount=0;
		walkCount = 0;
		AnswerSheet.Clear ();
		realturn = false;
		stageCount = stagestart;

		// Four leading plain tiles keep the look-backs in bridgeTile, turningTile and hurdleTile,
		// up to four entries back, in range.
		normalTile ();
		normalTile ();
		normalTile ();
		normalTile ();

		while (stageCount<goal) {
			float objectPercent= LerpFloat (Trend_objectPercent);
			float turnWeight = LerpFloat (Trend_turnWeight);
			float chickenWeight = LerpFloat (Trend_chickenWeight);
			float bridgeWeight = LerpFloat (Trend_bridgeWeight);
			int lineLimit = LerpInt (Trend_lineLimit);
			int normalLimit = LerpInt (Trend_normalLimit);
			float hillHeight = LerpFloat (Trend_hillHeight);
			float totalWeight = chickenWeight + bridgeWeight;
			if (lineLimit < lineCount) {
				turningTile ();
			} else if (normalLimit < normalCount || UnityEngine.Random.Range (0.0f, 100.0f) < Mathf.Max (20, objectPercent)) {
				if (UnityEngine.Random.Range (0.0f, 100.0f) < turnWeight) {
					turningTile ();
				} else if (stageCount < 50) {
					if (cointoss (0.4f)) {
						bridgeTile (1);
					} else {
						obstacleTile ();
						if (cointoss (0.1f)) {
							obstacleTile (UnityEngine.Random.Range (1, 3));
						}
					}
				} else if (stageCount < 1500) {
					if (cointoss (0.5f)) {
						bridgeTile (1);
						if (cointoss (0.15f)) {
							bridgeTile (UnityEngine.Random.Range (2, 5));
						}
					} else {
						obstacleTile ();
						while (cointoss (0.1f)) {
							obstacleTile (UnityEngine.Random.Range (2, 4));
						}
					}
				} else if (stageCount < 2500) {
					if (cointoss (0.3f)) {
						bridgeTile (1);
					} else if (cointoss (0.5f)) {
						obstacleTile ();
						while (cointoss (0.1f)) {
							obstacleTile (UnityEngine.Random.Range (2, 4));
						}
					} else {
						doorTile ();
					}
				} else if (stageCount < 4500) {
					if (cointoss (0.33f)) {
						bridgeTile (1);
					} else if (cointoss (0.33f)) {
						obstacleTile ();
						while (cointoss (0.1f)) {
							obstacleTile (UnityEngine.Random.Range (2, 4));
						}
					} else if (cointoss (0.5f)) {
						doorTile ();
					} else{
						hurdleTile ();
					}
				}
			} else {
				normalTile ();
			}
			stageCount += 1;
		}
		return AnswerSheet;
	}





	/// <summary>
	/// Runs modes 0 to 4 in order: set the tables, build the world, then split and store it. Modes
	/// 1 to 4 do not reassign Trend_hillHeight, Trend_chickenWeight or Trend_bridgeWeight, so they
	/// use the lists mode 0 left.
	/// </summary>
	public void MakeData(){


		for (int i = 0; i < 5; i++) {
			List<int> stageSheet = new List<int> ();
			int stage = 0;
			this.modNum = i;
			switch (modNum) {
			case 0:
				WorldLength = 100;

				Trend_cps = new List<Vector2> (){
					new Vector2(0,0),new Vector2(1,1),new Vector2(10,3), new Vector2(WorldLength,6)};
				Trend_hillHeight = new List<Vector2> () {
					new Vector2(0,0), new Vector2(10,10), new Vector2(WorldLength,20),
				};
				Trend_objectPercent = new List<Vector2> () {
					new Vector2(0,20), new Vector2(3,30), new Vector2(10,35), new Vector2(20,50),new Vector2(WorldLength,90),
				};
				Trend_turnWeight = new List<Vector2> () {
					new Vector2(0,10), new Vector2(10,25), new Vector2(WorldLength,40), 
				};
				Trend_chickenWeight = new List<Vector2> () {
					new Vector2(0,5),
					new Vector2(WorldLength,5),
				};
				Trend_bridgeWeight = new List<Vector2> () {
					new Vector2(0,5),
					new Vector2(WorldLength,5),
				};
				Trend_stageLength = new List<Vector2> () {
					new Vector2(0,30),new Vector2(5,40), new Vector2(10,60), new Vector2(WorldLength,60), 
				};
				Trend_normalLimit = new List<Vector2> () {
					new Vector2(0,4),
					new Vector2(5,3),
					new Vector2 (WorldLength, 4),
				};
				Trend_lineLimit = new List<Vector2> () {
					new Vector2(0,13),
					new Vector2 (10, 10),
					new Vector2 (WorldLength, 10),
				};
				// With these values, turns get a spacer before stage 10, multi-bridges can appear
				// from stage 5, and bridges get a spacer before stage 20.
				UnlockPattern = new List<int> () {
					10,5,20,
				};
				UnlockObjectSkin = new List<int> () {
					0, 10,25,
				};
				break;
			case 1:
				WorldLength = 100;
				Trend_cps = new List<Vector2> (){
					new Vector2(0,0),new Vector2(1,1),new Vector2(5,3), new Vector2(WorldLength,6)};
				Trend_turnWeight = new List<Vector2> () {
					new Vector2(0,20), new Vector2(10,25), new Vector2(WorldLength,40), 
				};
				Trend_objectPercent = new List<Vector2> () {
					new Vector2(0,20), new Vector2(3,30), new Vector2(10,35), new Vector2(20,50),new Vector2(WorldLength,90),
				};
				Trend_stageLength = new List<Vector2> () {
					new Vector2(0,30),new Vector2(5,50), new Vector2(10,60), new Vector2(WorldLength,60), 
				};
				Trend_normalLimit = new List<Vector2> () {
					new Vector2(0,3), new Vector2(WorldLength,3),
				};
				Trend_lineLimit = new List<Vector2> () {
					new Vector2(0,10),new Vector2 (WorldLength, 10),
				};
				UnlockPattern = new List<int> () {
					10,5,20,
				};
				UnlockObjectSkin = new List<int> () {
					0, 10,25,
				};
				break;
			case 2:
				WorldLength = 100;
				Trend_cps = new List<Vector2> (){
					new Vector2(0,0),new Vector2(1,1),new Vector2(5,3), new Vector2(WorldLength,6)};
				Trend_turnWeight = new List<Vector2> () {
					new Vector2(0,20), new Vector2(10,25), new Vector2(WorldLength,40), 
				};
				Trend_objectPercent = new List<Vector2> () {
					new Vector2(0,20), new Vector2(3,30), new Vector2(10,35), new Vector2(20,50),new Vector2(WorldLength,90),
				};
				Trend_stageLength = new List<Vector2> () {
					new Vector2(0,30),new Vector2(5,50), new Vector2(10,60), new Vector2(WorldLength,60), 
				};
				Trend_normalLimit = new List<Vector2> () {
					new Vector2(0,3), new Vector2(WorldLength,3),
				};
				Trend_lineLimit = new List<Vector2> () {
					new Vector2(0,10),new Vector2 (WorldLength, 10),
				};
				UnlockPattern = new List<int> () {
					10,5,20,
				};
				UnlockObjectSkin = new List<int> () {
					0, 10,25,
				};
				break;
			case 3:
				WorldLength = 100;
				Trend_cps = new List<Vector2> (){
					new Vector2(0,0),new Vector2(1,1),new Vector2(5,3), new Vector2(WorldLength,6)};
				Trend_turnWeight = new List<Vector2> () {
					new Vector2(0,20), new Vector2(10,25), new Vector2(WorldLength,40), 
				};
				Trend_objectPercent = new List<Vector2> () {
					new Vector2(0,20), new Vector2(3,30), new Vector2(10,35), new Vector2(20,50),new Vector2(WorldLength,90),
				};
				Trend_stageLength = new List<Vector2> () {
					new Vector2(0,30),new Vector2(5,50), new Vector2(10,60), new Vector2(WorldLength,60), 
				};
				Trend_normalLimit = new List<Vector2> () {
					new Vector2(0,3), new Vector2(WorldLength,3),
				};
				Trend_lineLimit = new List<Vector2> () {
					new Vector2(0,10),new Vector2 (WorldLength, 10),
				};
				UnlockPattern = new List<int> () {
					10,5,20,
				};
				UnlockObjectSkin = new List<int> () {
					0, 10,25,
				};
				break;
			case 4:
				WorldLength = 100;
				Trend_cps = new List<Vector2> (){
					new Vector2(0,0),new Vector2(1,1),new Vector2(5,3), new Vector2(WorldLength,6)};
				Trend_turnWeight = new List<Vector2> () {
					new Vector2(0,20), new Vector2(10,25), new Vector2(WorldLength,40), 
				};
				Trend_objectPercent = new List<Vector2> () {
					new Vector2(0,20), new Vector2(3,30), new Vector2(10,35), new Vector2(20,50),new Vector2(WorldLength,90),
				};
				Trend_stageLength = new List<Vector2> () {
					new Vector2(0,30),new Vector2(5,50), new Vector2(10,60), new Vector2(WorldLength,60), 
				};
				Trend_normalLimit = new List<Vector2> () {
					new Vector2(0,3), new Vector2(WorldLength,3),
				};
				Trend_lineLimit = new List<Vector2> () {
					new Vector2(0,10),new Vector2 (WorldLength, 10),
				};
				UnlockPattern = new List<int> () {
					10,5,20,
				};
				UnlockObjectSkin = new List<int> () {
					0, 10,25,
				};
				break;
			}

			BuildMap (modNum);



			GameObject parent = new GameObject ();
			parent.name = "mapdata" + modNum;
			// BuildMap ends exactly WorldLength stages with one 97 each, so each pass consumes one
			// stage; tokens after the last 97 stay in AnswerSheet until the next BuildMap clears
			// it.
			for (int count = 0; count < WorldLength; count++) {
				stageSheet.Clear ();
				// Takes tokens from the front up to and including the 97; the plain tiles written
				// after the marker become the start of the next stage's sheet.
				while (AnswerSheet [0] != 97) {
					stageSheet.Add (AnswerSheet [0]);
					AnswerSheet.RemoveAt (0);
				}
				stageSheet.Add (AnswerSheet [0]);
				AnswerSheet.RemoveAt (0);
				GameObject stageObj = new GameObject ();
				stageObj.name = modNum + "-" + stage;
				stage++;
				MapData map = stageObj.AddComponent<MapData> ();
				// Copied so that clearing stageSheet for the next stage leaves this stage's list
				// intact.
				map.AnswerSheet = new List<int> (stageSheet);
				// stageTurned[0] is the initial false. Entry i holds the turn parity at the start of
				// stage i.
				map.turned = stageTurned [stage - 1];
				stageObj.transform.SetParent (parent.transform);
			}
			// Creates two identical, unparented world objects; cps is copied, while
			// UnlockObstacleSkin shares the list held in the field.
			for (int count = 0; count < 2; count++) {
				GameObject worlddata = new GameObject ();
				worlddata.name = "World" + modNum ;
				MapData map = worlddata.AddComponent<MapData> ();
				map.cps = new List<Vector2> (Trend_cps);
				map.WorldLength = WorldLength;
				map.UnlockObstacleSkin = UnlockObjectSkin;
			}
		}
		// Runs only after all five modes have been built and stored.
		Application.LoadLevel (0);




	}
	/// <summary>
	/// Picks the last breakpoint whose x is at most stageCount and interpolates toward the next
	/// one; past the last breakpoint it returns that y. Example: table (0,10),(10,25),(100,40) at
	/// stageCount 55 gives k=1, t=45/90=0.5, result 32.5. Below the first x, k stays 0 and
	/// Mathf.Lerp clamps t to 0, giving the first y.
	/// </summary>
	float LerpFloat(List<Vector2> v2 ){
		int k = 0;
		float d = 0;
		for (int i = 0; i < v2.Count; i++) {
			if (v2 [i].x <= stageCount) {
				k = i;
			}
		}
		if (v2.Count - 1 == k) {
			d = v2[k].y;
		} else {
			d= (Mathf.Lerp (v2[k].y, v2[k + 1].y, (stageCount - v2[k].x) / (v2[k + 1].x - v2[k].x)));
		}
		return d;
	}
	int LerpInt(List<Vector2> v2 ){
		return Mathf.RoundToInt(LerpFloat (v2));
	}
	List<bool> stageTurned;
	/// <summary>
	/// Generates a whole world into AnswerSheet. mode picks which tile types the world can use, and
	/// each world adds a type to the one before.
	/// </summary>
	public void BuildMap(int mode){
		// Entry 0 is the parity before the first stage, and one entry is added per finished stage.
		stageTurned = new List<bool>();
		stageTurned.Add (false);
		normalCount = 0;
		lineCount=0;
		walkCount = 0;
		AnswerSheet.Clear ();
		realturn = false;
		stageCount = 0;
		normalTile ();
		normalTile ();
		normalTile ();
		normalTile ();
		// stageCount rises only when a stage ends, so the loop runs until WorldLength stages are
		// finished.
		while (stageCount<WorldLength) {
			float objectPercent= LerpFloat (Trend_objectPercent);
			float turnWeight = LerpFloat (Trend_turnWeight);
			float chickenWeight = LerpFloat (Trend_chickenWeight);
			float bridgeWeight = LerpFloat (Trend_bridgeWeight);
			int lineLimit = LerpInt (Trend_lineLimit);
			int normalLimit = LerpInt (Trend_normalLimit);
			float stageLength = LerpInt (Trend_stageLength);
			float hillHeight = LerpFloat (Trend_hillHeight);
			// The hill bonus applies only mid-stage, with walkCount strictly between 40 and 60
			// percent of stageLength; with stageLength 60 that is walkCount 25 to 35.
			if(walkCount/stageLength>0.4f&walkCount/stageLength<0.6f){
			}else{
				hillHeight = 0.00f;
			}
			float totalWeight = chickenWeight + bridgeWeight;
			if (walkCount < stageLength) {
				// A straight run longer than lineLimit forces a turn before any other choice.
				if (lineLimit < lineCount) {
					turningTile ();
				}
				else if (normalLimit < normalCount || UnityEngine.Random.Range (0.0f, 100.0f) < objectPercent+hillHeight) {
					if (UnityEngine.Random.Range (0.0f, 100.0f) < turnWeight) {
						turningTile ();
					} else {
						// Each case chains cointoss with falling odds so that every listed tile
						// type is equally likely; in case 4 the second choice fires with
						// (5/6)·(1/5) = 1/6, the same as each of the others.
						switch (mode) {
						case 0://Sanctuary :: normal , obstacle, wall
							if (cointoss (0.5f)) {
								// Bridges are single before UnlockPattern[1]; after that, 20
								// percent of them are 2 to 5 long.
								if (UnityEngine.Random.Range (0.0f, 1.0f) < 0.8f || stageCount < UnlockPattern [1]) {
									bridgeTile (1);
								} else {
									bridgeTile (UnityEngine.Random.Range (2, 6));
								}
								totalWeight -= bridgeWeight;
							} else if (cointoss (1.0f)) {
								obstacleTile ();
								// A 5 percent chance of a further run of 2 or 3 obstacles.
								if (UnityEngine.Random.Range (0.0f, 1.0f) < 0.05f) {
									obstacleTile (UnityEngine.Random.Range (2, 4));
								}
								totalWeight -= chickenWeight;
							}
							break;
						case 1://Forest Galaxy :: normal , obstacle, wall , raisebox//
							if (cointoss (1.0f / 3)) {
								if (UnityEngine.Random.Range (0.0f, 1.0f) < 0.8f || stageCount < UnlockPattern [1]) {
									bridgeTile (1);
								} else {
									bridgeTile (UnityEngine.Random.Range (2, 6));
								}
								totalWeight -= bridgeWeight;
							} else if (cointoss (0.5f)) {
								obstacleTile ();
								if (UnityEngine.Random.Range (0.0f, 1.0f) < 0.1f) {
									obstacleTile (UnityEngine.Random.Range (2, 4));
								}
								totalWeight -= chickenWeight;
							} else if (cointoss (1.0f)) {
								raiseboxTile ();
							}
							break;
						case 2://Hill City :: normal , obstacle, wall, wall2, raisebox//
							if (cointoss (0.25f)) {
								if (UnityEngine.Random.Range (0.0f, 1.0f) < 0.8f || stageCount < UnlockPattern [1]) {
									bridgeTile (1);
								} else {
									bridgeTile (UnityEngine.Random.Range (2, 6));
								}
								totalWeight -= bridgeWeight;
							} else if (cointoss (1.0f / 3)) {
								obstacleTile ();
								if (UnityEngine.Random.Range (0.0f, 1.0f) < 0.1f) {
									obstacleTile (UnityEngine.Random.Range (2, 4));
								}
								totalWeight -= chickenWeight;
							} else if (cointoss (0.5f)) {
								doorTile ();
							} else if (cointoss (1.0f)) {
								raiseboxTile ();
							}
							break;
						case 3://Dream Phantasmagoria :: normal , obstacle, wall, wall2, raisebox//
							if (cointoss (0.2f)) {
								if (UnityEngine.Random.Range (0.0f, 1.0f) < 0.8f || stageCount < UnlockPattern [1]) {
									bridgeTile (1);
								} else {
									bridgeTile (UnityEngine.Random.Range (2, 6));
								}
								totalWeight -= bridgeWeight;
							} else if (cointoss (0.25f)) {
								obstacleTile ();
								if (UnityEngine.Random.Range (0.0f, 1.0f) < 0.1f) {
									obstacleTile (UnityEngine.Random.Range (2, 4));
								}
								totalWeight -= chickenWeight;
							} else if (cointoss (1.0f / 3)) {
								doorTile ();
							} else if (cointoss (0.5f)) {
								raiseboxTile ();
							} else if (cointoss (1.0f)) {
								hurdleTile ();
							}
							break;
						case 4://Onionis Shell :: normal , obstacle, wall, wall2, hurdle, raisebox, boxcat//
							if (cointoss (1f / 6)) {
								if (UnityEngine.Random.Range (0.0f, 1.0f) < 0.8f || stageCount < UnlockPattern [1]) {
									bridgeTile (1);
								} else {
									bridgeTile (UnityEngine.Random.Range (2, 6));
								}
								totalWeight -= bridgeWeight;
							} else if (cointoss (0.2f)) {
								obstacleTile ();
								if (UnityEngine.Random.Range (0.0f, 1.0f) < 0.1f) {
									obstacleTile (UnityEngine.Random.Range (2, 4));
								}
								totalWeight -= chickenWeight;
							} else if (cointoss (0.25f)) {
								doorTile ();
							} else if (cointoss (1.0f / 3)) {
								raiseboxTile ();
							} else if (cointoss (0.5f)) {
								hurdleTile ();
							} else if (cointoss (1.0f)) {
								boxcatTile ();
							}
							break;
						}
					}
				} else {
					normalTile ();
				}
			} else {
				stageTurned.Add (realturn);
				stageCount += 1;
				StageFinish ();
				normalTile ();
				normalTile ();
				normalTile ();
				walkCount = 0;
				normalCount = 0;
			}
		}
	}
	/// <summary>
	/// Closes any open raise, pads with plain tiles and writes the 99, 98, 98, 98, 97 block.
	/// MakeData splits on the 97, so no tile code may be 97.
	/// </summary>
	void StageFinish(){
		if (possibleRelieve.Count != 0) {
			normalTile ();
			raiseboxTile ();
			normalTile ();
		}
		normalTile ();
		normalTile ();
		AnswerSheet.Add (99);
		AnswerSheet.Add (98);
		AnswerSheet.Add (98);
		AnswerSheet.Add (98);
		AnswerSheet.Add (97);
		normalTile ();
		normalTile ();
	}

	/// <summary>
	/// A plain tile advances all three counters.
	/// </summary>
	void normalTile(){
		walkCount += 1;
		lineCount += 1;
		normalCount += 1;
		AnswerSheet.Add(0);
	}


	void bridgeTile(int length){

		// Inserts a plain tile when the previous tile was a bridge (101 then 0) or a door, so that
		// neither touches this bridge.
		if (AnswerSheet [AnswerSheet.Count-2] == 101 || AnswerSheet[AnswerSheet.Count-1] == 104 ) {
			normalTile ();
		}
		for (int count = 0; count < length; count++) {
			AnswerSheet.Add (101);
			AnswerSheet.Add (0);
		}
		// Counts the bridge as an object, so the plain run restarts from 1.
		normalCount = 1;
		if (stageCount < UnlockPattern [2]) {
			normalTile ();
		}
		walkCount += length;
		lineCount += length;
	}
	/// <summary>
	/// A single obstacle 102 plus its plain tile; the plain run restarts at 1.
	/// </summary>
	void obstacleTile(){
		AnswerSheet.Add (102);
		normalCount = 1;
		AnswerSheet.Add (0);
		walkCount += 1;
		lineCount += 1;
	}
	/// <summary>
	/// Writes howmany 102/0 pairs; walkCount rises by 2·howmany (once inside the loop and once
	/// after it), and lineCount rises by howmany.
	/// </summary>
	void obstacleTile(int howmany){
		for (int count = 0; count < howmany; count++) {
			walkCount += 1;
			AnswerSheet.Add (102);
			AnswerSheet.Add (0);
		}
		normalCount = 1;
		walkCount += howmany;
		lineCount += howmany;
	}
	/// <summary>
	/// Same layout as obstacleTile but with code 103, and the plain run restarts at 0.
	/// </summary>
	void PopobstacleTile(){
		AnswerSheet.Add (103);
		normalCount = 0;
		AnswerSheet.Add (0);
		walkCount += 1;
		lineCount += 1;
	}
	void PopobstacleTile(int howmany){
		for (int count = 0; count < howmany; count++) {
			walkCount += 1;
			AnswerSheet.Add (103);
			AnswerSheet.Add (0);
		}
		walkCount += howmany;
		lineCount += howmany;
		normalCount = 0;
	}
	/// <summary>
	/// Adds a plain spacer first if the tile before is a turn, a bridge, a train or a door, so a
	/// turn never directly follows one of them.
	/// </summary>
	void turningTile(){
		if (AnswerSheet [AnswerSheet.Count - 1] == 100 || AnswerSheet [AnswerSheet.Count - 2] == 101 
			|| AnswerSheet [AnswerSheet.Count - 2] == 106 || AnswerSheet [AnswerSheet.Count - 1] == 104) {
			normalTile ();
		}

		if (realturn) {
			realturn = false;
		} else {
			realturn = true;
		}
		AnswerSheet.Add (100);
		if (stageCount < UnlockPattern [0]) {
			normalTile ();
		}
		walkCount += 1;
		// Restarts the straight-run and plain-run counts, so forced turns and forced objects are
		// counted from this turn.
		lineCount = 0;
		normalCount = 0;
	}

	/// <summary>
	/// Spaces the hurdle from a preceding boxcat (108,102,0) or raise (300,0); when the last tile
	/// is a turn, the same check looks one entry further back. Unlike most tiles, the hurdle is
	/// written with no trailing 0.
	/// </summary>
	void hurdleTile(){
		if (AnswerSheet [AnswerSheet.Count-3] == 108 || AnswerSheet [AnswerSheet.Count-2] == 300  ) {
			normalTile ();
		}
		if (AnswerSheet [AnswerSheet.Count-1] == 100 ) {
			if (AnswerSheet [AnswerSheet.Count-4] == 108 || AnswerSheet [AnswerSheet.Count-3] == 300 ) {
				normalTile ();
			}
		}
		AnswerSheet.Add (107);
		walkCount += 1;
		lineCount += 1;
		normalCount = 0;
	}

	/// <summary>
	/// k selects 500, 501, or 502, which also flips the turn parity; any other k adds no tile but
	/// still advances the counters. For k of 0 or 1, walkCount rises by 2.
	/// </summary>
	void portalTile(int k){
		switch(k){
		case 0:
			walkCount += 1;
			AnswerSheet.Add (500);
			AnswerSheet.Add (0);
			break;
		case 1:
			walkCount += 1;
			AnswerSheet.Add (501);
			AnswerSheet.Add (0);
			break;
		case 2:


			if (realturn) {
				realturn = false;
			} else {
				realturn = true;
			}
			AnswerSheet.Add (502);
			AnswerSheet.Add (0);
			break;
		}
		walkCount += 1;
		lineCount += 1;
		normalCount = 0;
	}

	/// <summary>
	/// After a bridge it adds a plain tile, and after a door it places an obstacle between the two
	/// doors; the 104 itself gets no trailing 0.
	/// </summary>
	void doorTile(){
		if(AnswerSheet [AnswerSheet.Count-2] == 101){
			normalTile ();
		}
		if(AnswerSheet [AnswerSheet.Count-1] == 104 ){
			obstacleTile ();
		}
		AnswerSheet.Add (104);
		walkCount += 1;
		lineCount += 1;
		normalCount = 0;
	}

	/// <summary>
	/// Writes k doors with a plain tile between each pair and none after the last; a k of 1 or less
	/// writes a single door.
	/// </summary>
	void doorTile(int k){
		for (int count = 0; count < k-1; count++) {
			walkCount += 1;
			AnswerSheet.Add (104);
			AnswerSheet.Add (0);
		}
		AnswerSheet.Add (104);
		walkCount += 1;
		lineCount += 1;
		normalCount = 0;
	}



	/// <summary>
	/// Writes 105 followed by two plain tiles, counted as three walked tiles.
	/// </summary>
	void bombTile(){
		walkCount += 1;
		AnswerSheet.Add (105);
		AnswerSheet.Add (0);
		AnswerSheet.Add (0);
		walkCount += 2;
		lineCount += 1;
		normalCount = 0;
	}

	/// <summary>
	/// Writes train 106 with one plain tile, adding a spacer first if a turn comes directly before
	/// it.
	/// </summary>
	void trainTile(){
		if (AnswerSheet [AnswerSheet.Count-1] == 100) {
			normalTile ();
		}
		walkCount += 1;
		AnswerSheet.Add (106);
		AnswerSheet.Add (0);
		walkCount += 1;
		lineCount += 1;
		normalCount = 0;
	}
	/// <summary>
	/// Writes a 110 start, k 111 middles and a 112 end; walkCount rises by 1+2k and lineCount by
	/// 2k.
	/// </summary>
	void transportTile(int k){
		walkCount += 1;
		AnswerSheet.Add (110);
		for(int count=0;count<k;count++){
			AnswerSheet.Add (111);
			walkCount += 1;
			lineCount += 1;
		}
		walkCount += k;
		lineCount += k;
		normalCount = 0;
		AnswerSheet.Add (112);
	}
	/// <summary>
	/// Writes a 200 start, k 201 middles and a 202 end; walkCount rises by 2k but lineCount only by
	/// 1.
	/// </summary>
	void elevatorTile(int k){
		AnswerSheet.Add (200);
		for(int count=0;count<k;count++){
			walkCount += 1;
			AnswerSheet.Add (201);
		}
		AnswerSheet.Add (202);
		walkCount += k;
		lineCount += 1;
		normalCount = 0;
	}


	/// <summary>
	/// Writes 108, then an obstacle 102 and a plain tile; hurdleTile checks for this pattern.
	/// </summary>
	void boxcatTile(){
		AnswerSheet.Add (108);
		AnswerSheet.Add (102);
		AnswerSheet.Add (0);

		walkCount += 1;
		lineCount += 1;
		normalCount = 0;
	}
	/// <summary>
	/// Calls alternate: the first opens a raise (300) and records a pending 400, and the next
	/// writes the 400 and clears it. Because StageFinish closes a pending raise, none stays open
	/// past a stage end.
	/// </summary>
	void raiseboxTile(){
		if(possibleRelieve.Count==0){
			AnswerSheet.Add (300);
			AnswerSheet.Add (0);
			walkCount += 1;
			lineCount += 1;
			normalCount = 0;
			possibleRelieve.Add (400);
		}else{
			AnswerSheet.Add (400);
			AnswerSheet.Add (0);
			possibleRelieve.Clear ();
			walkCount += 1;
			lineCount += 1;
			normalCount = 0;
		}
	}
}
