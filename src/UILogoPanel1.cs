/*
 * Keeps a logo panel's colour fully visible for about half a second, fades its alpha from 1 toward
 * 0 over another half second, and then deactivates the object. Awake stores the object named
 * "logo_2" in logo, which is null if no such object exists.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UILogoPanel1 : MonoBehaviour
{
    public GameObject logo;

    void Awake()
    {
        logo = GameObject.Find("logo_2");
    }

    // Use this for initialization
    void Start()
    {
        StartCoroutine(WaitAndPull());
    }

    private IEnumerator WaitAndPull()
    {

        float r = GetComponent<Image>().color.r;
        float g = GetComponent<Image>().color.g;
        float b = GetComponent<Image>().color.b;

        for (float i = 0; i < 30; i += Time.deltaTime * 60)
        {
            yield return null;
        }
        for (float i = 0; i < 30; i += Time.deltaTime * 60)
        {
            // The original RGB is kept; at i = 15 the alpha is 0.5.
            float a = 1 - i / 30;
            GetComponent<Image>().color = new Color(r, g, b, a);

            yield return null;
        }
        gameObject.SetActive(false);
    }
}
