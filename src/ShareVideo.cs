/*
 * Opens the Android share sheet for a recorded video file when a share button is pressed.
 * ButtonShare hides both share button images and starts the ShareScreenshot coroutine unless one
 * is already running. The coroutine waits for the end of the frame and builds an ACTION_SEND
 * intent through Java interop that points at RecordVideo.filePath. It shows a chooser from Unity's
 * current activity, then clears isProcessing and shows the buttons again.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class ShareVideo : MonoBehaviour {

    /// <summary>
    /// Set at the start of ShareScreenshot and cleared at its end, so a second press during a share
    /// starts no second coroutine.
    /// </summary>
    private bool isProcessing;
    public Image buttonShareV;
    public Image buttonShareH;

    public void ButtonShare()
    {
        // The images are hidden even when a share is already running; that running coroutine shows
        // them again when it finishes.
        buttonShareV.enabled = false;
        buttonShareH.enabled = false;
        if (!isProcessing){
            StartCoroutine(ShareScreenshot());
        }
    }

    IEnumerator ShareScreenshot()
    {
        isProcessing = true;
        yield return new WaitForEndOfFrame();

        // Java interop is not available in the Editor, so the Android calls are skipped there and
        // the buttons come back after one frame.
        if (!Application.isEditor)
        {
            AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
            AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
            intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));

            AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
            AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject>("parse", "file://" + RecordVideo.filePath);
            intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_STREAM"), uriObject);

            intentObject.Call<AndroidJavaObject>("setType", "text/plain");

            string message = "#HiperexperienciaZalrerex";
            string subject = "Hiperexperiencia Zalrerex";

            // Add Text to Share
            intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), message);
            intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), subject);
            intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TITLE"), subject);
            // This setType call replaces the earlier text/plain type, so the intent is sent as
            // video/mpeg.
            intentObject.Call<AndroidJavaObject>("setType", "video/mpeg");

            AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");

            // Show Share Prompt
            AndroidJavaObject chooser = intentClass.CallStatic<AndroidJavaObject>("createChooser", intentObject, "Compartir Hiperexperiencia");
            currentActivity.Call("startActivity", chooser);
        }
        isProcessing = false;
        buttonShareV.enabled = true;
        buttonShareH.enabled = true;
    }
}
