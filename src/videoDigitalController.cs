/*
 * Plays one of the 360 videos in the videos list, and keeps the seek bar, buffer bar, time labels
 * and play/pause buttons in step with the player. loadVideo resolves the stream address on a
 * background thread and writes the result into static fields of controllerDigital. videoParte2
 * loads a given address into scrMedia. Update applies any saved seek position once the player is
 * ready, and leaves video mode through CMM or MC when playback is almost over.
 */
using UnityEngine;
using System.Collections;
using System.Threading;
using UnityEngine.UI;
using System;

public class videoDigitalController : MonoBehaviour {


	public MainController MC;
	public controllerMainMenu CMM;
	/// <summary>
	/// Chooses who handles leaving video mode: CMM when true, MC otherwise.
	/// </summary>
	public bool loadScene = false;




	public controllerDigital CD;

	public YoutubeVideo youtube;

	public MediaPlayerCtrl scrMedia;

	public GameObject Pause;

	public GameObject Play;

	public GameObject canvasVideoPanelDigital;

	public Text titulo;

	public Animator animacionCanvasVideo;


	public int numberVideo;


	private bool cargado = false;
	/// <summary>
	/// Seek fraction, from 0 to 1, that Update applies once the player becomes ready; it is 0 for a
	/// new video and the previous position after a quality change.
	/// </summary>
	private float porcentajeSeek = 0;

	/// <summary>
	/// Indexed by numberVideo, so a video number is a position in this array.
	/// </summary>
	public static string[] videos = {"Falta", "https://www.youtube.com/watch?v=A8pEB7i7OIc",   "https://www.youtube.com/watch?v=GtO7hEVBMjw",  "https://www.youtube.com/watch?v=BR3U0JoO-oo&feature=youtu.be",
		"https://www.youtube.com/watch?v=-jcyyocMWio&feature=youtu.be", "Falta", "Falta",  	"Falta", "Falta", "Falta",
		"https://www.youtube.com/watch?v=0yPW1IZy2j8","https://www.youtube.com/watch?v=pOmwD2p4TxY",
		"https://www.youtube.com/watch?v=4TonTiH8EiI&feature=youtu.be",
		 "https://youtu.be/791abdnGz0s"};

	public Texture negro;

	public GameObject plano;


	private float previusSeek;

	public Image barraCargado;
	public Image barraRoja;

	public Scrollbar scroll;
	public Text currentTime;
	public Text finalTime;

	private bool movescroll = false ;
	/// <summary>
	/// Seek value from the previous frame; changeScrollValue compares against it to tell a user
	/// drag from Update's own writes to scroll.value.
	/// </summary>
	private float currentSeek;

	public GameObject GifCanvas;

	private bool pauseON = false;

	/// <summary>
	/// Static handle to the thread started by loadVideo.
	/// </summary>
	public static Thread T;

	void Start () {
		controllerDigital.canvasPlayerON = false;
	}
	

	void Update () {

		if (InterfaceController.currentState == InterfaceController.state.modoVideoDigital) {

			// Playback past 99% of the seek bar counts as finished and leaves video mode.
			if ((scrMedia.GetSeekBarValue () >= 0.99f)) {
				if (loadScene) {
					CMM.salirVideoDigital();
				} else {
					MC.salirVideoDigital ();
				}
			}


			// Runs once per load, because cargado is reset by videoParte2 and changeQuality. For
			// example, after a quality change at 0.4, the new stream is moved to 0.4 as soon as it
			// reports READY or PLAYING.
			if (!cargado) {

				if (scrMedia.GetCurrentState () == MediaPlayerCtrl.MEDIAPLAYER_STATE.READY ||
				    scrMedia.GetCurrentState () == MediaPlayerCtrl.MEDIAPLAYER_STATE.PLAYING) {
					scrMedia.SetSeekBarValue (porcentajeSeek);

					controllerDigital.canvasPlayerON = false;
					cargado = true;

					finalTime.text = numberToTime (scrMedia.GetDuration ());
				} else {
				}
			}



			// While the user is dragging, the scrollbar is not overwritten, so the thumb stays
			// under the finger.
			if(!movescroll){
				scroll.value = scrMedia.GetSeekBarValue ();

				barraRoja.fillAmount = scrMedia.GetSeekBarValue ();

				currentTime.text = numberToTime (scrMedia.GetSeekPosition ());
			}
			else{
					currentTime.text = numberToTime (scrMedia.GetSeekPosition ());
			}

			barraCargado.fillAmount = scrMedia.GetCurrentSeekPercent () / 100;


			if (Input.GetMouseButtonUp (0)) {
				movescroll = false;
			}

			if (Input.GetMouseButton (0)  ||  pauseON) {
				activateCanvas ();
			}

			if (Input.GetMouseButtonDown (0)) {
				movescroll = false;
			}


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




	public void changeScrollValue(){

		// Setting scroll.value in Update also raises this handler; the 0.01 difference check and
		// the held mouse button filter out those calls, so only a real drag seeks.
		if (InterfaceController.currentState == InterfaceController.state.modoVideoDigital &&  Mathf.Abs(currentSeek - scroll.value) > 0.01f && Input.GetMouseButton (0)) {

			movescroll = true;

			barraRoja.fillAmount = scroll.value;

			currentTime.text = numberToTime ((int)(scrMedia.GetDuration () * scroll.value));

			scrMedia.SetSeekBarValue (scroll.value);
		}
	}


	/// <summary>
	/// Treats the input as milliseconds; for example, 125000 gives aux 125, minutos 2 and segundos
	/// 5, so "02:05". Minutes have no cap, so 3,720,000 gives "62:00".
	/// </summary>
	private string numberToTime(int time){

		int aux;
		int minutos;
		int segundos;

		aux = time / 1000;

		minutos = aux / 60;
		segundos = aux - (minutos * 60);


		return string.Format ("{0:D2}:{1:D2}", minutos, segundos);
	}




	public IEnumerator loadVideo(int numVideo){

		yield return new WaitForSeconds(0.1f);



		porcentajeSeek = 0;

		numberVideo = numVideo;

		// The request runs off the main thread; completion is signalled only through
		// controllerDigital.peticionTerminada, with "fail" as the address when it fails.
		T = new Thread(requestVideo);
		T.Start();
	}

	private void requestVideo() {

		string url = youtube.RequestVideo (videos [numberVideo], 720);
	
		controllerDigital.url = url;

		if (!url.Equals ("fail")) {
			controllerDigital.internetOn = true;
			controllerDigital.peticionTerminada = true;
		} else {
			controllerDigital.internetOn = false;
			controllerDigital.peticionTerminada = true;
		}

	}



	public void videoParte2(string url){

		GifCanvas.SetActive (false);
		if (!url.Equals ("fail")) {
			
			scrMedia.Load (url);

			scrMedia.m_bAutoPlay = true;

			cargado = false;
		}
	}


	/// <summary>
	/// Unlike loadVideo, resolves the new address on the calling thread. The current position is
	/// saved first, so Update can seek to it once the reload is ready.
	/// </summary>
	public void changeQuality(int quality){

		StopAllCoroutines ();

		cargado = false;

		porcentajeSeek = scrMedia.GetSeekBarValue();
		scrMedia.UnLoad ();

		// Shows the black texture on the plane while the new stream loads.
		plano.GetComponent<Renderer> ().material.mainTexture = negro;

		string url = youtube.RequestVideo (videos [numberVideo], quality);


		if (!url.Equals ("fail")) {
			scrMedia.Load (url);
			scrMedia.m_bAutoPlay = true;
			pauseON = false;
			Pause.SetActive (true);
			Play.SetActive (false);
		} else {
		}
	}


	public void pauseVideo(){
		pauseON = true;
		scrMedia.Pause ();
		Pause.SetActive (false);
		Play.SetActive (true);
	} 

	public void playVideo(){
		pauseON = false;
		scrMedia.Play ();
		Pause.SetActive (true);
		Play.SetActive (false);
	}


	public void changeToCardboard(){

		animacionCanvasVideo.Play("vidioInicial");

		GvrViewer.Instance.VRModeEnabled = true;

		canvasVideoPanelDigital.SetActive (false);
	}

	public void changeTo360(){
		GvrViewer.Instance.VRModeEnabled = false;

		canvasVideoPanelDigital.SetActive (true);
	}



	public void desactivateCnvas(){
		animacionCanvasVideo.SetBool ("canvasOn", false);
	}

	public void activateCanvas(){
		animacionCanvasVideo.SetBool ("canvasOn", true);

	}

	public void hideCanvas(){
	}
}
