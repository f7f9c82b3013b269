using UnityEngine;

/// <summary>
/// An object pool that hands out its objects round robin: the next one is activated and placed,
/// so the oldest piece on screen is the one reused.
/// </summary>
public class GoRevolver {
	public GameObject[] Contents;
	int next = 0;

	public GoRevolver(int size){
		Contents = new GameObject[size];
	}

	public void Revolving(Vector3 pos){
		Revolving (pos, Vector3.zero);
	}
	public void Revolving(Vector3 pos, Vector3 rot){
		GameObject go;
		Revolving (pos, rot, out go);
	}
	public void Revolving(Vector3 pos, Vector3 rot, out GameObject go){
		go = Contents [next];
		next = (next + 1) % Contents.Length;
		go.SetActive (true);
		go.transform.position = pos;
		go.transform.eulerAngles = rot;
	}

	public void Reset(){
		foreach (GameObject go in Contents) {
			go.SetActive (false);
		}
		next = 0;
	}

	/// <summary>
	/// Gives every pooled object the meshes and materials of the prefab at path, pairing their
	/// MeshFilters and MeshRenderers in hierarchy order.
	/// </summary>
	public void MMChange(string path){
		GameObject src = Resources.Load<GameObject> (path);
		foreach (GameObject go in Contents) {
			Swap (src, go);
		}
	}
	public void MMChange_rnd(string folder){
		GameObject[] srcArray = Resources.LoadAll<GameObject> (folder);
		foreach (GameObject go in Contents) {
			Swap (srcArray [Random.Range (0, srcArray.Length)], go);
		}
	}
	void Swap(GameObject src, GameObject go){
		MeshFilter[] from = src.GetComponentsInChildren<MeshFilter> (true);
		MeshFilter[] to = go.GetComponentsInChildren<MeshFilter> (true);
		for (int i = 0; i < from.Length && i < to.Length; i++) {
			to [i].mesh = from [i].sharedMesh;
		}
		MeshRenderer[] rfrom = src.GetComponentsInChildren<MeshRenderer> (true);
		MeshRenderer[] rto = go.GetComponentsInChildren<MeshRenderer> (true);
		for (int i = 0; i < rfrom.Length && i < rto.Length; i++) {
			rto [i].materials = rfrom [i].sharedMaterials;
		}
	}
}
