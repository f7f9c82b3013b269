/*
 * Captures the view of a render-texture camera into a texture shown on a polaroid image, then on
 * request writes it as a PNG and opens the Android share sheet. SaveCertificate starts wait, which
 * enables the camera, waits two frames, reads the render texture into newTexture and builds a
 * sprite from it. btn must run after that, because it encodes newTexture. btn writes the file
 * under persistentDataPath, and delayedShare waits thirty frames before Share sends it through an
 * Android send intent.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using UnityEngine.UI;
using System;

public class SaveScreenshot : MonoBehaviour {

public Camera _cameraWithRendTexture;
public string ScreenshotName = "screenshot.png";
public Texture2D newTexture, screenshotTex;
public GameObject Screenshot;
public bool didTakepic;
public GameObject closePicBtn;

public GameObject PolaroidSprite;
	void Awake(){
		// Falls back to a scene object named realRenderCamera when no camera was assigned in the
		// Inspector.
		if(!_cameraWithRendTexture){
			_cameraWithRendTexture = GameObject.Find("realRenderCamera").GetComponent<Camera>();
		}
	}
 public void SaveCertificate(){
   StartCoroutine(wait());
 }
 public void btn(){
   closePicBtn.SetActive(true);
   Screenshot.SetActive(true);

   byte[] bytes = newTexture.EncodeToPNG();

   File.WriteAllBytes(Application.persistentDataPath + "/" + ScreenshotName, bytes);

   	 StartCoroutine(delayedShare(Application.persistentDataPath + "/" + ScreenshotName, "seesaw3d"));
 }
 IEnumerator delayedShare (string screenShotPath, string text)
 {
     for(int i=0; i<30; ++i) { yield return null; }

     this.Share(text, screenShotPath , string.Empty , string.Empty);
 }

 IEnumerator wait()
 {
   	_cameraWithRendTexture.gameObject.SetActive(true);
   	// Waiting two frames lets the newly enabled camera render into its target texture before its
   	// pixels are read.
   	for(int i=0; i<2; ++i) { yield return null; }
    RenderTexture.active = _cameraWithRendTexture.targetTexture;
    // The previous capture's sprite and texture are destroyed before being replaced, so repeated
    // captures release the old ones.
    if (newTexture) {
      Destroy(PolaroidSprite.GetComponent<Image>().sprite);
      Destroy(newTexture);
    }
    newTexture = new Texture2D(_cameraWithRendTexture.targetTexture.width , _cameraWithRendTexture.targetTexture.height , TextureFormat.ARGB32 , false );
    newTexture.ReadPixels( new Rect(0, 0, _cameraWithRendTexture.targetTexture.width, _cameraWithRendTexture.targetTexture.height), 0, 0 , false);
    newTexture.Apply ();
		Rect rec = new Rect(0, 0, newTexture.width, newTexture.height);
		// The sprite uses a pivot at its bottom-left corner and 1 pixel per unit.
		PolaroidSprite.GetComponent<Image>().sprite  = Sprite.Create(newTexture, rec, new Vector2(0, 0), 1);

 }

 public void Share(string shareText, string imagePath , string url, string subject=""){
     AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
     AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
     intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
     AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
     // The image is passed as a file URI built from the saved path.
     AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject>("parse", "file://" + imagePath);
     intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_STREAM"), uriObject);
     intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), "https://play.google.com/store/apps/details?id=com.VelreMex.ColorBlocks");

     intentObject.Call<AndroidJavaObject>("setType", "image/png");

     AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
     AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");

     AndroidJavaObject jChooser = intentClass.CallStatic<AndroidJavaObject>("createChooser", intentObject, string.Empty);
     currentActivity.Call("startActivity", jChooser);
 }
}
