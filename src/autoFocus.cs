/*
 * Every four seconds, asks the camera for continuous autofocus and falls back to trigger autofocus
 * if the request is refused.
 */
using UnityEngine;
using System.Collections;
using Vuforia;

public class autoFocus : MonoBehaviour {

    /// <summary>
    /// Static, so it is shared by all instances, and only one focus check can be pending at any
    /// time.
    /// </summary>
    public static bool check = true;

    void Start () {
    }
	
	void Update () {
        if (check){
            check = false;
            StartCoroutine(checkFocusMode());
        }
	}

    private IEnumerator checkFocusMode(){
        yield return new WaitForSeconds(4);
        bool focusModeSet = CameraDevice.Instance.SetFocusMode(CameraDevice.FocusMode.FOCUS_MODE_CONTINUOUSAUTO);
        if (!focusModeSet){ 
            CameraDevice.Instance.SetFocusMode(CameraDevice.FocusMode.FOCUS_MODE_TRIGGERAUTO);
        }
        // Re-arming the flag lets the next Update start another check, so the request repeats.
        check = true;
    }
}
