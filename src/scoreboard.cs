/*
 * Shows a floating score label: scoring spawns the first prefab five units above the object named
 * seesaw, offset by x, sets its first child's text to plus k, and destroys it after three seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class scoreboard : MonoBehaviour
{

    public GameObject[] scorePb;
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void scoring(int k, float x)
    {
        StartCoroutine(inst(k, x));
    }

    IEnumerator inst(int k, float x)
    {
        GameObject go = Instantiate(scorePb[0]);
        go.transform.position = GameObject.Find("seesaw").transform.position + new Vector3(x, 5, 0);

        TextMesh tm = go.transform.GetChild(0).GetComponent<TextMesh>();
        tm.text = "+" + k.ToString();
        yield return new WaitForSeconds(3);
        Destroy(go);
    }
}
