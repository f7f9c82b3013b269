using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Map data kept on the MapData prefabs: a stage's answer sheet and the turn parity at its start,
/// or a world's settings (cps keyframes, stage count, obstacle skin unlocks).
/// </summary>
public class MapData : MonoBehaviour {
	public List<int> AnswerSheet;
	public bool turned;
	public List<Vector2> cps;
	public int WorldLength;
	public List<int> UnlockObstacleSkin;
}
