/*
 * Lets a button act on a chosen GameObject when released: it can turn it on, turn it off or flip
 * its active state. The action runs two frames after the pointer-up, through a coroutine. Only the
 * three object cases change anything.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class UIButtonScript : MonoBehaviour, IPointerUpHandler
{
    public GameObject GameObject;
    public ButtonUse thisButton;
    public enum ButtonUse
    {
        AAA,
        ActivateObject,
        DeactivateObject,
        TickTockObject,
        PlayFunction,
    };

    public void OnPointerUp(PointerEventData eventdata)
    {
        StartCoroutine(wait());
    }

    /// <summary>
    /// The two-frame wait lets other handlers of the same release finish before the target's active
    /// state changes.
    /// </summary>
    private IEnumerator wait()
    {
        for (int i = 0; i < 2; i++)
        {
            yield return null;
        }
        startFunction();
    }

    public void startFunction()
    {
         switch (thisButton)
        {
            case ButtonUse.ActivateObject :
                GameObject.SetActive(true);
                break;
            case ButtonUse.DeactivateObject:
                GameObject.SetActive(false);
                break;
            case ButtonUse.TickTockObject:
                if (GameObject.activeSelf)
                {
                    GameObject.SetActive(false);
                }
                else
                {
                    GameObject.SetActive(true);
                }
                break;

            case ButtonUse.AAA:
                break;
        }
    }
}
