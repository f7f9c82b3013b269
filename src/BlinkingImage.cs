/*
 * Swaps the attached UI Image between two sprites every 16 frames for as long as the object stays
 * active, starting from Image1 when Start launches the blink coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BlinkingImage : MonoBehaviour {

    public Sprite Image1;
    public Sprite Image2;
    private bool isFirst;
    private int time;
    private int times;

	// Use this for initialization
	void Start ()
    {
        GetComponent<Image>().sprite = Image1;
        isFirst = true;
        StartCoroutine(blink());
	}
	
    /// <summary>
    /// Counts frames in time; when it passes 15 (on the 16th frame) the sprite flips, isFirst
    /// records which sprite is showing, and the counter resets to 0, so each sprite holds for 16
    /// frames.
    /// </summary>
    private IEnumerator blink()
    {
        while (gameObject.activeSelf)
        {
            time++;
            if(time > 15)
            {
                if(isFirst)
                {
                    GetComponent<Image>().sprite = Image2;
                    time = 0;
                    isFirst = false;
                }
                else
                {
                    GetComponent<Image>().sprite = Image1;
                    time = 0;
                    isFirst = true;
                }
            }
            yield return null;
        }
    }
}
