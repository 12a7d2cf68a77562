/*
 * Moves the app from the promotions screen into 360° playback and back. It rotates the screen,
 * starts videoController's background URL request and polls the static flags that request sets. It
 * then either swaps to the video camera or shows a connection message and returns. In video mode
 * it also turns short taps into showing the player controls.
 */
using UnityEngine;
using System.Collections;

public class controllerVR : MonoBehaviour {

	public GameObject camaraGalery;
	public videoController media;
	public GameObject Gif;
	public GameObject camaraVideo;
	public GameObject canvasConexion;
	public Animator animacionCanvasVideo;
	public GameObject canvasCardboard;
	public GameObject canvasVideo;
	public GameObject sphere;
	public GameObject sphereAudio;
	public Texture negro;
	private int numVideo;

	/// <summary>
	/// Static so videoController can clear it; set here when a tap shows the controls.
	/// </summary>
	public static bool canvasPlayerON;
	public float sensivilityLeftRight = 10f; 
	private Vector3 acumInitial;
	private Vector3 acum;
	private bool MostrarCanvas;

	private bool wait1;
	private bool wait2;
	private bool wait3;


	public Animator animacionPanel360;


	public Camera c;

	/// <summary>
	/// Written by videoController's worker thread, together with url and url2. Both flags are reset
	/// before each request so an earlier result is not reused, and internetOn is read only once
	/// peticionTerminada is true.
	/// </summary>
	public static bool internetOn;
	public static bool peticionTerminada;

	public static string url;
	public static string url2;
	// Use this for initialization
	void Start () {
		canvasPlayerON = false;
	}

	void Update () {
		
		
		if (InterfaceController.currentState == InterfaceController.state.modoVideo360 ) {
			checkedActivateCanvasVideo ();
		} 



		// Each flag hands over to the next one frame later, so loadFirstTimeVideoIOS starts two
		// frames after wait1 is first seen true.
		if (InterfaceController.currentState == InterfaceController.state.modoVideo360) {
			if (wait1)
			{
				wait1 = false;
				wait2 = true;
			}
			else
			{ 
				if (wait2 )
				{
					wait2 = false;
					wait3 = true;
				} 
				else
				{
					if (wait3)
					{
						wait3 = false;
						StartCoroutine (loadFirstTimeVideoIOS ()); 
					}
				}
			}
		}
	}



	public void stopVideo(){
		StopAllCoroutines ();
	}

	public void irAVerVideo(int video){
		StartCoroutine (loadFirstTimeVideo (video));		
	}


	/// <summary>
	/// When a load coroutine reaches this on failure, it is that coroutine's last step, so
	/// stopVideo ending it loses nothing. media's coroutines are stopped too, so its sync loop
	/// stops driving the unloaded players.
	/// </summary>
	public void returnToVR(){
		Screen.orientation = ScreenOrientation.Portrait;

		InterfaceController.currentState = InterfaceController.state.Promocion;
		media.scrMedia.UnLoad ();
		media.scrMediaAudio.UnLoad ();
		media.scrMedia.Stop ();
		media.scrMediaAudio.Stop ();
		media.StopAllCoroutines ();
		sphere.GetComponent<Renderer> ().material.mainTexture = negro;
		stopVideo ();
		animacionPanel360.Play ("finCanvas");
		canvasCardboard.SetActive (false);
		GvrViewer.Instance.VRModeEnabled = false;


	}


	/// <summary>
	/// Sets modoVRIntermedio before the request starts, then polls every 0.1 s until
	/// peticionTerminada turns true and loads the URLs. On success it waits for the main player to
	/// report PLAYING, plus 0.3 s, before entering modoVideo360 and swapping cameras. On failure it
	/// shows the connection canvas for 3.5 s.
	/// </summary>
	IEnumerator loadFirstTimeVideo(int video){
		numVideo = video;
		yield return new WaitForEndOfFrame ();

		Screen.orientation = ScreenOrientation.LandscapeLeft;

		yield return new WaitForEndOfFrame ();

		Gif.SetActive (true);
		yield return new WaitForSeconds (0.2f);
		internetOn = false;
		peticionTerminada = false;
		InterfaceController.currentState = InterfaceController.state.modoVRIntermedio;
		StartCoroutine (media.loadVideo (video));

		while (!peticionTerminada) {
			yield return new WaitForSeconds (0.1f);
		} 
			
		media.videoParte2 (url, url2);

		if (internetOn) {
			Debug.Log ("VER VIDEO 3");
			while (internetOn && media.scrMedia.GetCurrentState () != MediaPlayerCtrl.MEDIAPLAYER_STATE.PLAYING) {
				Debug.Log ("FUU");
				yield return new WaitForSeconds (0.1f);
			}

			yield return new WaitForSeconds (0.3f);


			InterfaceController.currentState = InterfaceController.state.modoVideo360;

			Gif.SetActive (false);
			camaraGalery.SetActive (false);
			camaraVideo.SetActive (true);
		} else {
			Gif.SetActive (false);
			canvasConexion.SetActive (true);
			yield return new WaitForSeconds (3.5f);
			returnToVR ();
		}

	}


	public void change(){
		Screen.autorotateToLandscapeLeft = true;
		Screen.autorotateToLandscapeRight = true;
		Screen.autorotateToPortrait =false;
		Screen.autorotateToPortraitUpsideDown=false;
		Screen.orientation = ScreenOrientation.AutoRotation;
	}

	/// <summary>
	/// Reloads the video numVideo saved by the last loadFirstTimeVideo, ending in LandscapeLeft.
	/// Unlike loadFirstTimeVideo, it waits fixed delays instead of waiting for PLAYING.
	/// </summary>
	IEnumerator loadFirstTimeVideoIOS(){

		yield return new WaitForEndOfFrame ();

		Screen.orientation = ScreenOrientation.LandscapeRight;
	

		yield return new WaitForSeconds (0.2f);
	
		Screen.orientation = ScreenOrientation.LandscapeLeft;
	

		yield return new WaitForSeconds (0.2f);
		internetOn = false;
		peticionTerminada = false;
		InterfaceController.currentState = InterfaceController.state.modoVRIntermedio;
		StartCoroutine (media.loadVideo (numVideo));

		while (!peticionTerminada) {
			yield return new WaitForSeconds (0.1f);
		} 
			
		media.videoParte2 (url, url2);

		if (internetOn) {
			
			yield return new WaitForSeconds (0.2f);

			InterfaceController.currentState = InterfaceController.state.modoVideo360;
			yield return new WaitForSeconds (1f);
			Gif.SetActive (false);
			camaraGalery.SetActive (false);
			camaraVideo.SetActive (true);
		} else {
			Gif.SetActive (false);
			canvasConexion.SetActive (true);
			yield return new WaitForSeconds (3.5f);
			returnToVR ();
		}

	}


	/// <summary>
	/// Lets a tap show the controls but not a drag. While the button is held, any single-frame move
	/// whose x plus y distance exceeds sensivilityLeftRight × 4000 (40000 px at the default 10)
	/// cancels the tap. On release, the controls show only if the pointer ends under 15 px from the
	/// press, the animator is in none of the three canvas states and the cardboard canvas is off.
	/// Example: press at (100,100), release at (108,104) is about 8.9 px, so the controls show.
	/// </summary>
	void checkedActivateCanvasVideo(){

		if(Input.GetButtonDown("Fire1"))
		{
			acumInitial = Input.mousePosition;
			acum = Input.mousePosition;
			MostrarCanvas = true;
		}


		if(Input.GetButton("Fire1"))
		{

			if( Mathf.Abs(Input.mousePosition.x - acum.x)  + Mathf.Abs(Input.mousePosition.y - acum.y) > sensivilityLeftRight*4000 )
			{
				MostrarCanvas = false;
			}
			acum = Input.mousePosition;
		}



		if(Input.GetButtonUp("Fire1"))
		{
			bool anim;
			if( animacionCanvasVideo.GetCurrentAnimatorStateInfo(0).IsName("hideCanvas") ||  
				animacionCanvasVideo.GetCurrentAnimatorStateInfo(0).IsName("showCanvas" )||  
				animacionCanvasVideo.GetCurrentAnimatorStateInfo(0).IsName("activeCanvas" ) )
			{
				anim = true;
			}
			else
			{
				anim = false;
			}

			if(MostrarCanvas)
			{
				if( (acumInitial - Input.mousePosition).magnitude < 15 &&  !anim && !canvasCardboard.activeSelf )
				{
					animacionCanvasVideo.Play("showCanvas");
					canvasPlayerON = true;
				}
			}
		}
	}

}
