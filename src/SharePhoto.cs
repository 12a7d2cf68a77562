/*
 * Saves or shares the photo in CapturePhoto.m_Texture, which CapturePhoto's delayed screenshot
 * must already have filled. Both paths encode the texture as JPEG to the temporary path, create
 * the gallery folder if it is missing and call ScreenshotManager.SaveImage. Sharing also builds an
 * Android ACTION_SEND intent carrying the image and text and opens a chooser. isProcessing and the
 * disabled buttons keep a second share from starting in the meantime.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System;
using System.IO;

public class SharePhoto : MonoBehaviour {

	private bool isProcessing = false;
	public Image buttonShareV;
	public Image buttonShareH;

	public Animator aa;
	public Animator ab;

	public CapturePhoto capturePhoto;

	// Method to call when share button is pressed
	public void ButtonShare()
	{
		// The buttons are disabled even when a share is already running; ShareScreenshot enables
		// them again at its end.
		buttonShareV.enabled = false;
		buttonShareH.enabled = false;
		if(!isProcessing)
			StartCoroutine(ShareScreenshot());
	}

	public void savePhoto()
	{
		aa.Play("Play");
		ab.Play("Play");
		Texture2D screenTexture = capturePhoto.m_Texture;
		byte[] dataToSave = screenTexture.EncodeToJPG();
		// The temporary JPEG is always written, so sharing can fall back to it.
		File.WriteAllBytes(capturePhoto.destinationTemp, dataToSave);
		if (!Directory.Exists("/sdcard/DCIM/Norvale/")) {
			Directory.CreateDirectory ("/sdcard/DCIM/Norvale/");
		}
		// The branch depends on File.Exists for destinationFinal as CapturePhoto set it. When a
		// file is already there, the copy goes under persistentDataPath with the same filename.
		if (!File.Exists (capturePhoto.destinationFinal) && Directory.Exists ("/sdcard/DCIM/Norvale/")) {
			ScreenshotManager.SaveImage (screenTexture, capturePhoto.destinationFinal, "Norvale", "jpg");
		} else {
			ScreenshotManager.SaveImage (screenTexture, Path.Combine (Application.persistentDataPath, capturePhoto.filename), "Norvale", "jpg");
		}
	}

	// Coroutine to share current screenshot
	private IEnumerator ShareScreenshot()
	{
		isProcessing = true;

		yield return new WaitForEndOfFrame();
		
		Texture2D screenTexture = capturePhoto.m_Texture;
		byte[] dataToSave = screenTexture.EncodeToJPG();

		File.WriteAllBytes(capturePhoto.destinationTemp, dataToSave);
		if (!Directory.Exists("/sdcard/DCIM/Norvale/")) {
			Directory.CreateDirectory ("/sdcard/DCIM/Norvale/");
		}
		if (!File.Exists (capturePhoto.destinationFinal) && Directory.Exists ("/sdcard/DCIM/Norvale/")) {
			Debug.Log ("GUARDANDO");
			ScreenshotManager.SaveImage (screenTexture, capturePhoto.destinationFinal, "Norvale", "jpg");
		}else{
			ScreenshotManager.SaveImage (screenTexture, Path.Combine( Application.persistentDataPath, capturePhoto.filename), "Norvale", "jpg");
		}

		if (!Application.isEditor) 
		{
			//Set intent for share.
			
			AndroidJavaClass intentClass = new AndroidJavaClass ("android.content.Intent");
			AndroidJavaObject intentObject = new AndroidJavaObject ("android.content.Intent");
			intentObject.Call<AndroidJavaObject> ("setAction", intentClass.GetStatic<string> ("ACTION_SEND"));
			AndroidJavaClass uriClass = new AndroidJavaClass ("android.net.Uri");

			AndroidJavaObject uriObject;
			// The shared URI points to the final path when a file exists there, and otherwise to
			// the temporary JPEG written above.
			if (!File.Exists (capturePhoto.destinationFinal)) {
				uriObject = uriClass.CallStatic<AndroidJavaObject> ("parse", "file://" + capturePhoto.destinationTemp);
			} else {
				uriObject = uriClass.CallStatic<AndroidJavaObject> ("parse", "file://" + capturePhoto.destinationFinal);
			}

			intentObject.Call<AndroidJavaObject> ("putExtra", intentClass.GetStatic<string> ("EXTRA_STREAM"), uriObject);
			// The later setType call, image/jpeg, replaces this one and is the MIME type the
			// intent carries.
			intentObject.Call<AndroidJavaObject> ("setType", "text/plain");
			string ShareText = "#HiperexperienciaNorvale";
			string ShareSubject = "Hiperexperiencia Norvale";
			intentObject.Call<AndroidJavaObject> ("putExtra", intentClass.GetStatic<string> ("EXTRA_TEXT"), ShareText);
			intentObject.Call<AndroidJavaObject> ("putExtra", intentClass.GetStatic<string> ("EXTRA_SUBJECT"), ShareSubject);
			intentObject.Call<AndroidJavaObject> ("putExtra", intentClass.GetStatic<string> ("EXTRA_TITLE"), ShareSubject);
			intentObject.Call<AndroidJavaObject> ("setType", "image/jpeg");
			
			AndroidJavaClass unityClass = new AndroidJavaClass ("com.unity3d.player.UnityPlayer"); 
			AndroidJavaObject currentActivityObject = unityClass.GetStatic<AndroidJavaObject> ("currentActivity");

			//Invoke ChooserIntent
			AndroidJavaObject chooser = intentClass.CallStatic<AndroidJavaObject> ("createChooser", intentObject, "Compartir Hiperexperiencia");
			currentActivityObject.Call ("startActivity", chooser);
		}
		// Also reached in the editor, where no intent is built, so the flag is reset and the
		// buttons return there too.
		isProcessing = false;
		buttonShareV.enabled = true;
		buttonShareH.enabled = true;
	}
}
