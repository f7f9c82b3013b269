/*
 * On Start, deactivates every GameObject in the DeactWhenStart list, in list order.
 */
using UnityEngine;
using System.Collections.Generic;

public class DisactUI : MonoBehaviour
{
    public List<GameObject> DeactWhenStart;

    // Use this for initialization
    void Start()
    {
        for (int i = 0; i < DeactWhenStart.Count; i++)
        {
            DeactWhenStart[i].gameObject.SetActive(false);
        }
    }
}
