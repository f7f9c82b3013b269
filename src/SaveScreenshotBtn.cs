/*
 * On pointer release, asks the SaveScreenshot on the assigned manager object to save and share its
 * capture.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class SaveScreenshotBtn : MonoBehaviour,IPointerUpHandler 
{
    public GameObject ScreenShotManager;
    
	public void OnPointerUp(PointerEventData eventdata){
 			ScreenShotManager.GetComponent<SaveScreenshot>().btn();
	}
}
