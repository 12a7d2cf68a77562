/*
 * Drives the AR screen's interface. It keeps a vertical and a horizontal canvas in step with
 * device orientation and switches between the main, photo-share, video-record and video-share
 * panels. It also handles the back key, taps, the flash and the front or back camera. Every panel
 * switch sets the vertical and horizontal copies together, so whichever canvas is visible already
 * shows the right panel. The static flags activateVertical, activateHorizontal and blockScreen are
 * shared state: CapturePhoto reads the first two to hide the visible canvas for a screenshot, and
 * blockScreen pauses orientation tracking.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using UnityEngine.UI;

public class ControllerInterfaceAR : MonoBehaviour {

	// Canvas
	public GameObject CanvasV;
	public GameObject CanvasH;

	// Panels Vertical.
	public GameObject panelMainV;
	public GameObject panelLlavesV;
	public GameObject panelSharePhotoV;
	public GameObject panelRecordVideoV;
	public GameObject panelShareVideoV;
	public GameObject flashOnV;
	public GameObject flashOffV;
	public Text textoRecordV;

	// Panels Horizontal;
	public GameObject panelMainH;
	public GameObject panelLlavesH;
	public GameObject panelSharePhotoH;
	public GameObject panelRecordVideoH;
	public GameObject panelShareVideoH;
	public GameObject flashOnH;
	public GameObject flashOffH;
	public Text textoRecordH;

	public CapturePhoto capturePhoto;
	public RecordVideo captureVideo;

	/// <summary>
	/// Which canvas is showing. checkInterface sets exactly one of the two true, while
	/// changeToMainPanel clears both so that the next unblocked checkInterface selects and
	/// activates a canvas again.
	/// </summary>
	public static bool activateVertical = false;
	public static bool activateHorizontal = false;

	//Set an blockScreen
	public static bool blockScreen = false;

	public Animator animacionCanvasVertical;
	public Animator animacionCanvasHorizontal;
	private bool pauseAnimation = false;

	public GameObject infoPanelV;
	public GameObject panelInfoTop;

	public GameObject infoPanelH;
	public GameObject  panelInfoHTop;

	public Animator animacionInfoV;
	public Animator animacionInfoH;

	public MainController MC;

	// Confirmamos que seteamos en el inicio la cámara trasera. 
	private bool cameraBack = true;

	// Use this for initialization
	void Start () {

		// Start picks a canvas from the current orientation, then blockScreenNow pins rotation and
		// sets blockScreen. Update does not run checkInterface again until stopVideo, or leaving
		// the record panel through changeToMainPanel, clears blockScreen.
		checkInterface ();
		blockScreenNow ();
		cameraBack = true;
		changeToMainPanel ();
		desactivateFlash ();

	}

	// Update is called once per frame
	void Update () {
		
		// All per-frame input handling runs only while InterfaceController reports AR mode.
		if (InterfaceController.currentState == InterfaceController.state.modoAR) {

			// While either record panel is active, the timer text is refreshed every frame.
			if (panelRecordVideoV.activeSelf || panelRecordVideoH.activeSelf) {
				changeRecordText ();
			}

			if (!blockScreen) {
				checkInterface ();
			}

			// On the main panel, the back key first closes an open info panel and otherwise leaves
			// AR through MC. From any other panel it returns to the main panel, which also stops
			// and deletes a recording in progress.
			if (Input.GetKeyDown (KeyCode.Escape)) {
				if (panelMainH.activeSelf || panelMainV.activeSelf) {
					if (panelInfoTop.activeSelf || panelInfoHTop.activeSelf) {
						buttomInfoDesactivate ();
					} else {
						MC.salirDeAR ();
					}
				} else {
					changeToMainPanel ();
				}

			}

			// A tap on the vertical main panel counts only between 9% and 92% of screen height,
			// measured from the bottom. On a 1920-pixel-high screen that means y between 172.8 and
			// 1766.4. If the animator is already in Show1 it restarts Show1 from time 0; otherwise
			// it plays Show.
			if (activateVertical && panelMainV.activeSelf && Input.GetMouseButtonDown (0)) {
				if (Input.mousePosition.y < Screen.height * 0.92f) {
					if (Input.mousePosition.y > Screen.height * 0.09f) {
						if (animacionCanvasVertical.GetCurrentAnimatorStateInfo (0).IsName ("Show1")) {
							animacionCanvasVertical.Play ("Show1", 0, 0.0f);
						} else {
							animacionCanvasVertical.Play ("Show");
						}
					}
				}
			}
			// Same handling for the horizontal canvas, with a 13% to 87% band. On a
			// 1080-pixel-high screen that is y between 140.4 and 939.6.
			if (activateHorizontal && panelMainH.activeSelf && Input.GetMouseButtonDown (0)) {
				if (Input.mousePosition.y < Screen.height * 0.87f) {
					if (Input.mousePosition.y > Screen.height * 0.13f) {

						if (animacionCanvasHorizontal.GetCurrentAnimatorStateInfo (0).IsName ("Show1")) {
							animacionCanvasHorizontal.Play ("Show1", 0, 0.0f);
						} else {
							animacionCanvasHorizontal.Play ("Show");
						}
					}
				}
			}
		}
	}

	//Change orientation.
	private void checkInterface()
	{
		// Only a change of orientation class acts: while horizontal is already active, further
		// landscape readings do nothing. Screen.orientation is forced to the matching side, the
		// canvases and capture size are swapped, and then AutoRotation is restored.
		if (Input.deviceOrientation == DeviceOrientation.LandscapeLeft || Input.deviceOrientation == DeviceOrientation.LandscapeRight) {
			if (!activateHorizontal) {

				//Set orientation.
				if (Input.deviceOrientation == DeviceOrientation.LandscapeLeft)
				{
					Screen.orientation = ScreenOrientation.LandscapeLeft;
				}
				else
				{
					Screen.orientation = ScreenOrientation.LandscapeRight;
				}

				activateHorizontal = true;
				activateVertical = false;
				CanvasV.SetActive (false);
				CanvasH.SetActive (true);
				captureVideo.Horizontal ();

				//Set orientation auto.
				Screen.orientation = ScreenOrientation.AutoRotation;
			}
		} else if (Input.deviceOrientation == DeviceOrientation.Portrait || Input.deviceOrientation == DeviceOrientation.PortraitUpsideDown) {
			if (!activateVertical) {

				//Set orientation.
				if (Input.deviceOrientation == DeviceOrientation.Portrait)
				{
					Screen.orientation = ScreenOrientation.Portrait;
				}
				else
				{
					Screen.orientation = ScreenOrientation.PortraitUpsideDown;
				}

				activateHorizontal = false;
				activateVertical = true;
				CanvasV.SetActive (true);
				CanvasH.SetActive (false);
				captureVideo.Vertical ();

				//Set orientation auto.
				Screen.orientation = ScreenOrientation.AutoRotation;
			}
		}else if(!activateVertical && !activateHorizontal){
			// Fallback for face-up, face-down or unknown readings when no canvas has been chosen
			// yet: portrait is assumed.
			Screen.orientation = ScreenOrientation.Portrait;
			Screen.orientation = ScreenOrientation.AutoRotation;
			activateHorizontal = false;
			activateVertical = true;
			CanvasV.SetActive (true);
			CanvasH.SetActive (false);
			captureVideo.Vertical ();
		}
	}

	// Cambiar el texto de en pantalla mientras graba.
	private void changeRecordText()
	{
		if (RecordVideo.isRunning) {
			// Elapsed seconds are truncated to an int and printed with two digits after a fixed
			// "00:". For example, 7.8 s elapsed shows Grabando: 00:07.
			textoRecordV.text = "Grabando: 00:" + ((int)captureVideo.getCurrentTime()).ToString("00");
			textoRecordH.text = "Grabando: 00:" + ((int)captureVideo.getCurrentTime()).ToString("00");
		}
	}

	//Boton para stop el video.
	public void stopVideo()
	{	
		// The recording is stopped before the screenshot is requested. takeScreenShotToVideo hides
		// the canvas and, two frames later, fills the video share images. Clearing blockScreen
		// lets orientation tracking resume.
		captureVideo.StopCapturing ();

		capturePhoto.takeScreenShotToVideo ();

		blockScreen = false;

		panelRecordVideoV.SetActive (false);
		panelShareVideoV.SetActive (true);

		panelRecordVideoH.SetActive (false);
		panelShareVideoH.SetActive (true);
	}

	//Convertir interfaces de foto a compartir.
	public void changeToSharePhoto()
	{
		// The share panels are made active before takeScreenShot hides the canvas. When the
		// capture re-enables the canvas, the share panel is what appears.
		pauseAnimation = true;
		panelMainV.SetActive (false);
		panelLlavesV.SetActive (false);
		panelSharePhotoV.SetActive (true);
		panelRecordVideoV.SetActive (false);
		panelShareVideoV.SetActive (false);

		panelMainH.SetActive (false);
		panelLlavesH.SetActive (false);
		panelSharePhotoH.SetActive (true);
		panelRecordVideoH.SetActive (false);
		panelShareVideoH.SetActive (false);

		capturePhoto.takeScreenShot ();
	}

	//Convertir interfaces a grabar video.
	public void changeToRecordVideo()
	{
		// Orientation is pinned for the whole recording so that checkInterface cannot swap
		// canvases or call Vertical or Horizontal midway. StartCapturing reads videoWidth and
		// videoHeight only once, when it starts.
		blockScreenNow ();

		panelMainV.SetActive (false);
		panelLlavesV.SetActive (false);
		panelSharePhotoV.SetActive (false);
		panelShareVideoV.SetActive (false);

		panelMainH.SetActive (false);
		panelLlavesH.SetActive (false);
		panelSharePhotoH.SetActive (false);
		panelShareVideoH.SetActive (false);

		panelRecordVideoV.SetActive (true);
		panelRecordVideoH.SetActive (true);
		captureVideo.StartCapturing ();
	}

	//Convertir interfaces panel principal.
	public void changeToMainPanel()
	{
		// Leaving the record panel this way discards the recording: capture is stopped and the
		// file at RecordVideo.filePath is deleted.
		if (panelRecordVideoV.activeSelf || panelRecordVideoH.activeSelf) {
			blockScreen = false;
			captureVideo.StopCapturing ();
			Debug.Log ("Borrar:" + RecordVideo.filePath);
			File.Delete (RecordVideo.filePath);
		}

		// Both flags are cleared so that the next unblocked checkInterface reselects a canvas.
		activateHorizontal = false;
		activateVertical = false;
		panelMainV.SetActive (true);
		panelLlavesV.SetActive (true);
		panelSharePhotoV.SetActive (false);
		panelRecordVideoV.SetActive (false);
		panelShareVideoV.SetActive (false);

		panelMainH.SetActive (true);
		panelLlavesH.SetActive (true);
		panelSharePhotoH.SetActive (false);
		panelRecordVideoH.SetActive (false);
		panelShareVideoH.SetActive (false);
	}

	//Activar el flash.
	public void activateFlash()
	{
		// The Vuforia torch and both pairs of on/off icons are set together, so the vertical and
		// horizontal canvases agree.
		Vuforia.CameraDevice.Instance.SetFlashTorchMode (true);
		flashOnV.SetActive (true);
		flashOffV.SetActive (false);

		flashOnH.SetActive (true);
		flashOffH.SetActive (false);
	}

	//Desactivar el flash.
	public void desactivateFlash()
	{
		Vuforia.CameraDevice.Instance.SetFlashTorchMode (false);
		flashOnV.SetActive (false);
		flashOffV.SetActive (true);

		flashOnH.SetActive (false);
		flashOffH.SetActive (true);
	}

	//Change orientation of camera.
	public void changeCameraMode()
	{
		// cameraBack changes only at the end of the coroutine, after both waits, about 0.5 s
		// later.
		if (cameraBack) {
			StartCoroutine(rotateCameraFront());
		} else {
			StartCoroutine(rotateCameraBack());
		}
	}

	//Corutina para cambiar cámara a selfie.
	IEnumerator rotateCameraFront()
	{
		// The camera is stopped, reinitialised for the other direction and restarted, with pauses
		// of 0.2 s and 0.3 s between the steps.
		Vuforia.CameraDevice.Instance.Stop ();
		yield return new WaitForSeconds (0.2f);
		Vuforia.CameraDevice.Instance.Init (Vuforia.CameraDevice.CameraDirection.CAMERA_FRONT);
		yield return new WaitForSeconds (0.3f);
		Vuforia.CameraDevice.Instance.Start ();
		cameraBack = false;
	}

	//Corutina para cambiar cámara del celular.
	IEnumerator rotateCameraBack()
	{
		Vuforia.CameraDevice.Instance.Stop ();
		yield return new WaitForSeconds (0.2f);
		Vuforia.CameraDevice.Instance.Init (Vuforia.CameraDevice.CameraDirection.CAMERA_BACK);
		yield return new WaitForSeconds (0.3f);
		Vuforia.CameraDevice.Instance.Start ();
		cameraBack = true;
	}

	//Método para activar la interfaz con animación.
	public void buttomInfoActivate()
	{
		StartCoroutine (activateInterfaz ());	
	}

	//Corutina para activar la interfaz con animación.
	IEnumerator activateInterfaz()
	{
		// Both info panels are activated before the 0.1 s wait, and both animators then play
		// showInfoV. blockScreenNow keeps the orientation fixed while the info is shown.
		blockScreenNow ();
		infoPanelV.SetActive (true);
		infoPanelH.SetActive (true);

		yield return new WaitForSeconds(0.1f);
		animacionInfoV.Play ("showInfoV");
		animacionInfoH.Play ("showInfoV");
	}

	// Change orientation.
	void blockScreenNow()
	{
		// Pins Screen.orientation to the current physical orientation. For face-up, face-down or
		// unknown readings, only the blockScreen flag changes.
		blockScreen = true;
		if (Input.deviceOrientation == DeviceOrientation.LandscapeLeft)
		{
			Screen.orientation = ScreenOrientation.LandscapeLeft;
		}
		else if(Input.deviceOrientation == DeviceOrientation.LandscapeRight)
		{
			Screen.orientation = ScreenOrientation.LandscapeRight;
		}else if(Input.deviceOrientation == DeviceOrientation.Portrait)
		{
			Screen.orientation = ScreenOrientation.Portrait;
		}else if(Input.deviceOrientation == DeviceOrientation.PortraitUpsideDown)
		{
			Screen.orientation = ScreenOrientation.PortraitUpsideDown;
		}
	}

	//Método para desactivar interfaz con animación.
	public void buttomInfoDesactivate()
	{
		// Only the hide animation is played here. The info panels are not deactivated, and
		// blockScreen is set again rather than cleared.
		blockScreenNow ();
		animacionInfoV.Play ("hideInfoV");
		animacionInfoH.Play ("hideInfoV");
	}
}
