// Stand-in for the leaderboard and sign-in service (not its SDK): scores posted to a board are
// printed with the board's name.
using UnityEngine;

public class GooglePlayManager : MonoBehaviour {
	public void PostScore(string board, int score){
		Engine.Print ("leaderboard: " + board + " " + score);
	}
	public void Postfloat(string board, float value){
		Engine.Print ("leaderboard: " + board + " " + value);
	}
}
