/*
 * Offers a coroutine that slides the panel upward, ending about 1.3 panel heights above its
 * anchor, and then deactivates it; it does not start itself, so another script must start it.
 */
using UnityEngine;
using System.Collections;

public class UILogoPanel : MonoBehaviour {

    public IEnumerator WaitAndPull () {
        float height = GetComponent<RectTransform>().rect.height;

        // i advances by 60 × deltaTime, so the loop runs about half a second whatever the frame
        // rate. Each step covers 10% of the remaining distance.
        for (float i=0 ; i<30 ; i+=Time.deltaTime*60)
        {
            GetComponent<RectTransform>().anchoredPosition = Vector2.Lerp(GetComponent<RectTransform>().anchoredPosition,new Vector2(0,height * 1.3f),0.1f);
            yield return null;
        }
        gameObject.SetActive(false);
    }
}
