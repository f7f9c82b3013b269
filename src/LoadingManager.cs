using UnityEngine;

/// <summary>
/// Reloads the scene "game", whose StageMaker then starts the saved stage.
/// </summary>
public class LoadingManager : MonoBehaviour {
	public void Load(){
		Application.LoadLevel ("game");
	}
}
