/*
 * Displays msg with a countdown beside the seesaw. Start finds the text mesh two children deep and
 * picks the font size and height from size. Update keeps the label at xPos along the tilted seesaw
 * and writes the remaining seconds, rounded up. Sizes 4 and 5 also flash the text yellow and white
 * or red, faster each cycle.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class warning : MonoBehaviour
{

    public float xPos;
    public float yPos;
    public string msg;
    public int size;
    Vector3 goal;
    Transform tr;
    GameObject seesaw;
    HingeJoint hj;
    TextMesh tm;
    /// <summary>
    /// With CeilToInt, the label shows 4 for the first tenth of a second, then 3, 2 and 1.
    /// </summary>
    float timeRemain = 3.1f;

    // Use this for initialization
    void Start()
    {
        tr = this.transform;

        tm = tr.GetChild(0).GetChild(0).gameObject.GetComponent<TextMesh>();
        seesaw = GameObject.Find("seesaw");
        yPos = 6;
        if (size < 4)
        {
            tm.fontSize = 50;
            yPos = 4;
        }
        if (size == 4)
        {
            StartCoroutine(size_4());
            tm.fontSize = 80;
            yPos = 5;
        }
        if (size == 5)
        {
            StartCoroutine(size_5());
            tm.fontSize = 120;
            yPos = 6;
        }
    }

    // Update is called once per frame
    void Update()
    {
        float angle = seesaw.transform.rotation.eulerAngles.z;
        // Rotates the offset xPos by the seesaw's z angle and adds yPos on top, so xPos 2 at 30
        // degrees gives about (1.73, 1 + yPos).
        tr.position = seesaw.transform.position + new Vector3(
            xPos * Mathf.Cos(angle * Mathf.Deg2Rad),
            Mathf.Sin(angle * Mathf.Deg2Rad) * xPos + yPos, 0);
        tr.GetChild(0).GetChild(0).GetComponent<TextMesh>().text = msg + "\n" + Mathf.CeilToInt(timeRemain).ToString();
        timeRemain -= Time.deltaTime;
    }
    IEnumerator size_4()
    {
        float delay = 0.5f;
        while (true)
        {
            // Each half cycle lasts 0.85 times the previous one: 0.425 s, then about 0.361 s, then
            // 0.307 s.
            delay *= 0.85f;
            tm.color = Color.yellow;
            yield return new WaitForSeconds(delay);
            delay *= 0.85f;
            tm.color = Color.white;
            yield return new WaitForSeconds(delay);
        }
    }
    IEnumerator size_5()
    {
        float delay = 0.5f;
        while (true)
        {
            delay *= 0.85f;
            tm.color = Color.yellow;
            yield return new WaitForSeconds(delay);
            delay *= 0.85f;
            tm.color = Color.red;
            yield return new WaitForSeconds(delay);
        }
    }


    public void dest()
    {
        Destroy(this.gameObject);
    }
}
