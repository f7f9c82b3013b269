using UnityEngine;

/// <summary>
/// When enabled, the object's local y starts at Starty and eases towards Stopy.
/// </summary>
public class lerpTo : MonoBehaviour {
	public float Starty;
	public float Stopy;
	public float speed = 5f;

	void OnEnable(){
		Vector3 p = transform.localPosition;
		transform.localPosition = new Vector3 (p.x, Starty, p.z);
	}
	void Update(){
		Vector3 p = transform.localPosition;
		transform.localPosition = new Vector3 (p.x, Mathf.Lerp (p.y, Stopy, speed * Time.deltaTime), p.z);
	}
}
