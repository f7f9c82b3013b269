using UnityEngine;

/// <summary>
/// Sits on an obstacle's first child; StageMaker turns makesound on for the nearest obstacles.
/// </summary>
public class FXspeaker : MonoBehaviour {
	public bool makesound;
}
