using UnityEngine;

/// <summary>
/// Plays the game's sound effects by index through the AudioSource on the same object.
/// </summary>
public class SoundManager : MonoBehaviour {
	public AudioClip[] clips;
	AudioSource source;

	void Awake(){
		source = GetComponent<AudioSource> ();
	}

	public void MakeSound(int index, float volume){
		source.PlayOneShot (clips [index], volume);
	}
}
