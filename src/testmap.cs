/*
 * Runs in the editor as well as in play mode, and tidies every object tagged "Object" each Update.
 * A tagged object with children is flattened: each child takes the parent's name and tag, the
 * children are detached and the parent is destroyed. A tagged object with no children is snapped
 * onto a 0.25-unit grid.
 */
using UnityEngine;

[ExecuteInEditMode]
public class testmap : MonoBehaviour
{
    private float deltaclick = 0;
    private float grid = 0.25f;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        grid = 0.25f;
        // The array is captured before any changes, so detached children are snapped on a later
        // Update, not this one.
        GameObject[] smallobj = GameObject.FindGameObjectsWithTag("Object");

        foreach (GameObject temp in smallobj)
        {
            if (temp.transform.childCount != 0)
            {
                for (int i = 0; i < temp.transform.childCount ; i++ )
                {
                    temp.transform.GetChild(i).gameObject.name = temp.name;
                    temp.transform.GetChild(i).gameObject.tag = "Object";
                }
                temp.transform.DetachChildren();
                DestroyImmediate(temp);
            }
            else
            {
                Vector3 tempv = temp.transform.position;
                // Each axis is rounded to the nearest multiple of 0.25; for example, x = 1.13
                // gives 1.13 / 0.25 = 4.52, which rounds to 5, so x becomes 1.25.
                temp.transform.position = grid * new Vector3(Mathf.RoundToInt(tempv.x / grid), Mathf.RoundToInt(tempv.y / grid), Mathf.RoundToInt(tempv.z / grid));
            }
        }
	}
}
