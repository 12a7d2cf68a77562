/*
 * Loads a 360° video from the videos list and runs its player. loadVideo starts a worker thread
 * that asks YoutubeVideo for URLs sized to the screen's short side; controllerVR then passes them
 * to videoParte2. From 1080 px up, a 1080 stream plays in scrMedia and a 144 stream in
 * scrMediaAudio, and checkit keeps the two aligned. Update drives the seek bar, applies the
 * first-ready seek and leaves video mode near the end.
 */
using UnityEngine;
using System.Collections;
using System;

using UnityEngine.UI;
using System.Threading;
public class videoController : MonoBehaviour {

	public MainController MC;
	public controllerVR CVR;
	public YoutubeVideo youtube;
	public MediaPlayerCtrl scrMedia;
	public MediaPlayerCtrl scrMediaAudio;
	public GameObject Pause;
	public GameObject Play;

	public GameObject canvasVideoPanel360;
	public GameObject canvasVideoPanelCardboard;
	public Text titulo;
	public Animator animacionCanvasVideo;
	public Animator animationQuality;
	public int numberVideo;
	public GameObject panelQuality;
	private bool cargado;
	private float porcentajeSeek;
	public Texture negro;
	public GameObject sphere;

	private float previusSeek;
	public Image barraCargado;
	public Image barraRoja;
	public Scrollbar scroll;
	public Text currentTime;
	public Text finalTime;
	/// <summary>
	/// True while the user drags the seek bar, so Update stops overwriting scroll with the player's
	/// position.
	/// </summary>
	private bool movescroll;
	private float currentSeek;


	private bool pauseON;

	public AudioSource source;
	private bool is1080;

	public GameObject GifCanvas;

	private Thread T;
	private int shortSide;

	void Start () {
		controllerVR.canvasPlayerON = false;
	}


	void Update(){
		if (InterfaceController.currentState == InterfaceController.state.modoVideo360) {
			if (scrMedia.GetSeekBarValue () >= 0.99f) {
				GvrViewer.Instance.VRModeEnabled = false;

				CVR.canvasCardboard.SetActive (false);
				MC.salirVideo360 ();
			}
			if (cargado == false) {
				// Runs on the first frame the new load is READY or PLAYING. It seeks to
				// porcentajeSeek, which is 0 for a new video and the old position after a quality
				// change. In 1080 mode it stops any running checkit first so only one sync loop
				// exists, and seeks the audio player too.
				if (scrMedia.GetCurrentState () == MediaPlayerCtrl.MEDIAPLAYER_STATE.READY || scrMedia.GetCurrentState () == MediaPlayerCtrl.MEDIAPLAYER_STATE.PLAYING) {
					scrMedia.SetSeekBarValue (porcentajeSeek);
					controllerVR.canvasPlayerON = false;

					if (is1080) {
						StopAllCoroutines ();
						Debug.Log ("scrMediaAudio.Play1");
						scrMediaAudio.SetSeekBarValue (porcentajeSeek);
						scrMediaAudio.Play ();
						StartCoroutine (checkit ());
					}

					cargado = true;

					finalTime.text = numberToTime (scrMedia.GetDuration ());

				}
			}

			if (!movescroll) {
				scroll.value = scrMedia.GetSeekBarValue ();
				barraRoja.fillAmount = scrMedia.GetSeekBarValue ();
				currentTime.text = numberToTime (scrMedia.GetSeekPosition ());
			} else {
				currentTime.text = numberToTime (scrMedia.GetSeekPosition ());
			}
			// GetCurrentSeekPercent is scaled from 0–100 to the 0–1 fill; checkit compares the
			// same value with the seek bar.
			barraCargado.fillAmount = (scrMedia.GetCurrentSeekPercent () / 100f);


			if (Input.GetMouseButtonUp (0)) {
				movescroll = false;
			}

			if (Input.GetMouseButton (0) || pauseON) {
				activateCanvas ();
			}


			if (Input.GetMouseButtonDown (0)) {
				movescroll = false;
			}



			// Saved last so changeScrollValue compares the scrollbar against the previous frame's
			// position.
			currentSeek = scrMedia.GetSeekBarValue ();
		}
	}


	private void desactivateGif(){
		GifCanvas.SetActive (false);
		if (pauseON) {
			Play.SetActive (true);
			Pause.SetActive (false);
		}
		if (!pauseON) {
			Play.SetActive (false);
			Pause.SetActive (true);
		}
	}
	private void activateGif(){
		GifCanvas.SetActive (true);
		Play.SetActive (false);
		Pause.SetActive (false);
	}


	/// <summary>
	/// The 1080 sync loop, run every 0.1 s unless paused. If the video has not moved since the last
	/// pass, it pauses both players behind the gif and waits in 1 s steps. The wait lasts while the
	/// lead of GetCurrentSeekPercent/100 over the seek bar is under 0.1 and the bar is under 0.9.
	/// Otherwise it pauses whichever player is over 100 ms ahead for the difference. Example:
	/// video at 5400 and audio at 5000 pauses the video for 0.4 s.
	/// </summary>
	IEnumerator checkit(){

		while (true) {
			
			if (!pauseON) {
				scrMedia.Play ();
				scrMediaAudio.Play ();

				if (previusSeek == scrMedia.GetSeekPosition ()) {
					scrMedia.Pause ();
					scrMediaAudio.Pause ();
					activateGif ();
					while (((scrMedia.GetCurrentSeekPercent () / 100f) - scrMedia.GetSeekBarValue ()) < 0.1f && scrMedia.GetSeekBarValue() < 0.9f) {
						
						scrMedia.Pause ();
						scrMediaAudio.Pause ();
						yield return new WaitForSeconds (1f);
					}
					if (!pauseON) {
						scrMedia.Play ();
						scrMediaAudio.Play ();

					}
					desactivateGif ();

				}
				previusSeek = scrMedia.GetSeekPosition ();

			
				if (((scrMedia.GetCurrentSeekPercent () / 100f) - scrMedia.GetSeekBarValue ()) > 0.05f || scrMedia.GetSeekBarValue() >= 0.9f) {
					if (scrMedia.GetSeekPosition () > (scrMediaAudio.GetSeekPosition () + 100))
					{
						float sec = (scrMedia.GetSeekPosition () - scrMediaAudio.GetSeekPosition ())/1000f;
						scrMedia.Pause ();
						yield return new WaitForSeconds (sec);
						if (!pauseON) {
							scrMedia.Play ();
						}

					}
					else if (scrMediaAudio.GetSeekPosition () > (scrMedia.GetSeekPosition () + 100))
					{
						float sec = (scrMediaAudio.GetSeekPosition () - scrMedia.GetSeekPosition ())/1000f;
						scrMediaAudio.Pause ();
						yield return new WaitForSeconds (sec);
						if (!pauseON) {
							scrMediaAudio.Play ();
						}
					}
				} else {
					scrMedia.Pause ();
					scrMediaAudio.Pause ();
					activateGif ();
					while (((scrMedia.GetCurrentSeekPercent () / 100f) - scrMedia.GetSeekBarValue ()) < 0.1f && scrMedia.GetSeekBarValue() < 0.9f) {
						scrMedia.Pause ();
						scrMediaAudio.Pause ();
						yield return new WaitForSeconds (1f);
					}
					if (!pauseON) {
						scrMedia.Play ();
						scrMediaAudio.Play ();

					}
					desactivateGif ();
					if (scrMedia.GetSeekPosition () > (scrMediaAudio.GetSeekPosition () + 100))
					{
						float sec = (scrMedia.GetSeekPosition () - scrMediaAudio.GetSeekPosition ())/1000f;
						scrMedia.Pause ();
						yield return new WaitForSeconds (sec);
						if (!pauseON) {
							scrMedia.Play ();
						}

					}
					else if (scrMediaAudio.GetSeekPosition () > (scrMedia.GetSeekPosition () + 100))
					{
						float sec = (scrMediaAudio.GetSeekPosition () - scrMedia.GetSeekPosition ())/1000f;
						scrMediaAudio.Pause ();
						yield return new WaitForSeconds (sec);
						if (!pauseON) { 
							scrMediaAudio.Play ();
						}
					}
				}
			}

			if (!pauseON) {
				scrMediaAudio.Play ();
				scrMedia.Play ();
				desactivateGif ();
			}

			yield return new WaitForSeconds (.1f);
		}
	}

	/// <summary>
	/// Acts only when the scrollbar differs from last frame's position by over 0.01 while the
	/// button is held, so Update's own writes to scroll cause no seek. The audio player is seeked
	/// only in 1080 mode.
	/// </summary>
	public void changeScrollValue(){
		if (InterfaceController.currentState == InterfaceController.state.modoVideo360) {
			if (Mathf.Abs (currentSeek - scroll.value) > 0.01f && Input.GetMouseButton (0)) {
				movescroll = true;
				barraRoja.fillAmount = scroll.value;
				currentTime.text = numberToTime ((int)(scrMedia.GetDuration () * scroll.value));
				scrMedia.SetSeekBarValue (scroll.value);
				if (is1080) {
					scrMediaAudio.SetSeekBarValue (scroll.value);
				}
			}
		}
	}




	/// <summary>
	/// Converts milliseconds to mm:ss without wrapping minutes: 125000 gives 02:05 and 3700000
	/// gives 61:40.
	/// </summary>
	private string numberToTime(int time){
		int sec = time/1000;
		int min = sec/60;
		int restoSec = sec - (min*60);
		return String.Format("{0:D2}:{1:D2}", min,restoSec);
	}


	/// <summary>
	/// Runs on worker thread T, so RequestVideo blocks only that thread. Success depends only on
	/// the main URL not being fail. internetOn is written before peticionTerminada because
	/// controllerVR reads it once it sees the latter.
	/// </summary>
	private void requestVideo(){
		string url;

		if (shortSide < 1080) {
			url = youtube.RequestVideo (videos [numberVideo], 720);
			controllerVR.url = url;
		} else {
			url = youtube.RequestVideo (videos [numberVideo], 1080);
			string url2 = youtube.RequestVideo (videos [numberVideo], 144);
			controllerVR.url = url; 
			controllerVR.url2 = url2; 
		}
		if (!url.Equals ("fail")) {
			controllerVR.internetOn = true;
			controllerVR.peticionTerminada = true;
		} else {
			controllerVR.internetOn = false;
			controllerVR.peticionTerminada = true;
		}
	}

	public void videoParte2(string url, string url2){
		
		// Uses the short side that requestVideo used, so the mode matches the URLs requested. The gif
		// is hidden for 720 because checkit never runs there.
		if (shortSide < 1080) {
			is1080 = false;
			GifCanvas.SetActive (false);
		} else {
			is1080 = true;
		}


		// A fail URL loads nothing, and controllerVR then shows the connection message. Auto-play
		// stays off for audio so checkit starts it once the video is ready.
		if (!url.Equals ("fail")) {
			scrMedia.Load (url);
			scrMedia.m_bAutoPlay = true;
			if (is1080) {
				scrMediaAudio.Load (url2);
			}
			if (is1080) {
				scrMediaAudio.m_bAutoPlay = false;
			}
			cargado = false;
		}

	}

	/// <summary>
	/// Returns right after starting the thread; results arrive later through controllerVR's static
	/// fields. videos has one entry, so only index 0 is valid.
	/// </summary>
	public IEnumerator loadVideo(int numVideo){

		yield return new WaitForSeconds (0.1f);
		porcentajeSeek = 0.0f;
		numberVideo = numVideo;
		shortSide = Mathf.Min (Screen.width, Screen.height);
		T = new Thread (requestVideo);
		T.Start ();
	}

	public void activateQuality(){
		animationQuality.Play ("showResolution");
	}

	public void changeQualityTo1080(){
		changeQuality (1080);
	}
	public void changeQualityTo720(){
		changeQuality (720);
	}
	public void changeQualityTo1440(){
		changeQuality (1440);
	}
	public void changeQualityTo360(){
		changeQuality (360);
	}
	public void changeQualityTo240(){
		changeQuality (240);
	}




	/// <summary>
	/// Stops checkit before unloading, then requests URLs on the calling thread; 1080 and 1440 both
	/// add the 144 audio stream. porcentajeSeek lets Update's first-ready block seek the new
	/// stream. On fail, both players stay unloaded with the sphere black.
	/// </summary>
	public void changeQuality(int quality){
		StopAllCoroutines ();

		if (quality >= 1080) {
			is1080 = true;
		} else {
			is1080 = false;
			GifCanvas.SetActive (false);
		}
		cargado = false;

		porcentajeSeek = scrMedia.GetSeekBarValue ();
		scrMedia.UnLoad ();
		scrMediaAudio.UnLoad ();
		sphere.GetComponent<Renderer> ().material.mainTexture = negro;

		string url = youtube.RequestVideo (videos [numberVideo], quality);
		string url2 = string.Empty;
		if (is1080) {
			url2 = youtube.RequestVideo (videos [numberVideo], 144);
		}
		if (!url.Equals ("fail")) {
			scrMedia.Load (url);
			scrMedia.m_bAutoPlay = true;
			if (is1080) {
				scrMediaAudio.Load (url2);
			}
			if (is1080) {
				scrMediaAudio.m_bAutoPlay = false;
			}
			pauseON = false;
			Pause.SetActive (true);
			Play.SetActive (false);
		}
	}

	/// <summary>
	/// checkit also reads pauseON and stops resuming the players, and Update keeps the controls
	/// shown while it is set.
	/// </summary>
	public void pauseVideo(){
		pauseON = true;
		scrMedia.Pause ();
		if (is1080) {
			scrMediaAudio.Pause ();
		}
		Pause.SetActive (false);
		Play.SetActive (true);
	}

	public void playVideo(){
		pauseON = false;
		scrMedia.Play ();
		if (is1080) {
			scrMediaAudio.Play ();
		}
		Pause.SetActive (true);
		Play.SetActive (false);
	}

	public void changeToCardboard(){
		animacionCanvasVideo.Play ("vidioInicial");
		GvrViewer.Instance.VRModeEnabled = true;
		canvasVideoPanel360.SetActive (false);
		canvasVideoPanelCardboard.SetActive (true);
	}

	public void changeTo360(){
		GvrViewer.Instance.VRModeEnabled = false;
		canvasVideoPanel360.SetActive (true);
		canvasVideoPanelCardboard.SetActive (false);
	}

	public void desactivateCnvas(){
		animacionCanvasVideo.SetBool ("canvasOn", false);
	}

	public void activateCanvas(){
		animacionCanvasVideo.SetBool ("canvasOn", true);
	}

	public void hideCanvas(){
		controllerVR.canvasPlayerON = false;
	}


	public static string[] videos = new string[]{"https://www.youtube.com/watch?v=5PG1EPPYUJg"}; 
}
