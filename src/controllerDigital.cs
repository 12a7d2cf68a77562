/*
 * Drives playback of a numbered video through videoDigitalController and turns a short tap into a
 * command that shows the video controls. Loading goes through static flags: peticionTerminada ends
 * the wait, url selects the source and internetOn picks the success or offline path. Each load
 * coroutine resets those flags before it starts media.loadVideo. returnToVideoDigital tears
 * everything down: it sets portrait orientation, moves to the Promocion state, unloads the player,
 * blanks the plane, turns off VR mode and aborts videoDigitalController.T.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class controllerDigital : MonoBehaviour {

    public videoDigitalController media;
    public GameObject Gif;
    public GameObject canvasConexion;
    public Animator animacionCanvasVideo;
    /// <summary>
    /// Scaled by 4000 in checkedActivateCanvasVideo, so the default of 10 allows 40000 pixels of
    /// motion between two frames.
    /// </summary>
    public float sensivilityLeftRight = 10f;
    private int numVideo;
    public static bool canvasPlayerON;
    private Vector3 acumInitial;
    private Vector3 acum;
    private bool MostrarCanvas;
    public GameObject plano;
    public Texture negro;
    public Animator animacionPanel360;

    public static bool internetOn;
    public static bool peticionTerminada;
    public static string url;
    /// <summary>
    /// Once wait1 is set, these flags advance one step per frame, so loadFirstTimeVideoIOS starts
    /// on the third frame after that.
    /// </summary>
    private bool wait1;
    private bool wait2;
    private bool wait3;

    void Start () {
        canvasPlayerON = false;
    }
	
	void Update () {

        if (InterfaceController.currentState == InterfaceController.state.modoVideoDigital)
        {
            checkedActivateCanvasVideo();
        }
        if (InterfaceController.currentState == InterfaceController.state.modoVideoDigital)
        {
            if (wait1)
            {
                wait1 = false;
                wait2 = true; 
            }else if (wait2)
            {
                wait2 = false;
                wait3 = true;
            } else if (wait3)
            {
                wait3 = false;
                StartCoroutine(loadFirstTimeVideoIOS());
            }
        }
        
    }


    public void stopVideo() {

        // This also stops media.loadVideo, because it was started on this MonoBehaviour.
        StopAllCoroutines();
    }

    public void irAVerVideo(int video)
    {

        StartCoroutine(loadFirstTimeVideo(video));
    }
    
    public void returnToVideoDigital() {
        Screen.orientation = ScreenOrientation.Portrait;
        InterfaceController.currentState = InterfaceController.state.Promocion;
        media.scrMedia.UnLoad();
        plano.GetComponent<Renderer>().material.mainTexture = negro;
        stopVideo();
        animacionPanel360.Play("finCanvas");
        GvrViewer.Instance.VRModeEnabled = false;

        // Aborts the thread held in videoDigitalController.T; StopAllCoroutines then also ends the
        // coroutine that called this method.
        videoDigitalController.T.Abort();
        StopAllCoroutines();
    }
    
    private IEnumerator loadFirstTimeVideo(int video) {
        numVideo = video;

        // The orientation change sits between end-of-frame waits, so it is applied outside the
        // current frame's rendering.
        yield return new WaitForEndOfFrame();
        Screen.orientation = ScreenOrientation.LandscapeLeft;     
        yield return new WaitForEndOfFrame();
        Gif.SetActive(true);
        yield return new WaitForSeconds(.2f);
        // Both flags are cleared before loadVideo starts, so values left over from an earlier load
        // cannot end the wait early.
        internetOn = false;
        peticionTerminada = false;
        InterfaceController.currentState = InterfaceController.state.modoDigitalIntermedio;
        StartCoroutine(media.loadVideo(video));
        // There is no timeout: the coroutine waits until peticionTerminada becomes true or
        // stopVideo stops it.
        while (!peticionTerminada)
        {
            yield return new WaitForSeconds(.1f);
        }
        media.videoParte2(url);

        if (internetOn)
        {
            Debug.Log("VER VIDEO 3");
            // Leaves the loop as soon as the player reports PLAYING, or when internetOn becomes
            // false.
            while (internetOn && 
                media.scrMedia.GetCurrentState() != MediaPlayerCtrl.MEDIAPLAYER_STATE.PLAYING)
            {
                yield return new WaitForSeconds(.1f);
            }
            yield return new WaitForSeconds(.5f);
            InterfaceController.currentState = InterfaceController.state.modoVideoDigital;
            Gif.SetActive(false);
        }
        else
        {            
            Gif.SetActive(false);
            canvasConexion.SetActive(true);
            // The connection message stays up for 3.5 seconds before the module closes.
            yield return new WaitForSeconds(3.5f);
            returnToVideoDigital();
        }  
    }

    public void change() {
        // Only the two landscape directions may auto-rotate, so AutoRotation then follows the
        // device between them.
        Screen.autorotateToLandscapeLeft = true;
        Screen.autorotateToLandscapeRight = true;
        Screen.autorotateToPortrait = false;
        Screen.autorotateToPortraitUpsideDown = false;
        Screen.orientation = ScreenOrientation.AutoRotation;
    }


    private IEnumerator loadFirstTimeVideoIOS()
    {
        yield return new WaitForEndOfFrame();
        // Switching to LandscapeRight and back to LandscapeLeft, 0.2 s apart, forces a rotation
        // even when the screen already shows LandscapeLeft.
        Screen.orientation = ScreenOrientation.LandscapeRight;
        yield return new WaitForSeconds(.2f);
        Screen.orientation = ScreenOrientation.LandscapeLeft;
        yield return new WaitForSeconds(.2f);
        internetOn = false;
        peticionTerminada = false;
        InterfaceController.currentState = InterfaceController.state.modoDigitalIntermedio;
        // Uses numVideo, which irAVerVideo's coroutine stored, because this coroutine takes no
        // argument.
        StartCoroutine(media.loadVideo(numVideo));
        while (!peticionTerminada)
        {
            yield return new WaitForSeconds(.1f);
        }
        media.videoParte2(url);

        // Unlike loadFirstTimeVideo, this path does not wait for the PLAYING state; it relies on
        // fixed delays of 0.2 s and 1 s.
        if (internetOn)
        {
            yield return new WaitForSeconds(.2f);
            InterfaceController.currentState = InterfaceController.state.modoVideoDigital;

            yield return new WaitForSeconds(1);
            Gif.SetActive(false);
        }
        else
        {
            Gif.SetActive(false);
            canvasConexion.SetActive(true);
            yield return new WaitForSeconds(3.5f);
            returnToVideoDigital();            

        }
    }

    /// <summary>
    /// A press counts as a tap only if the pointer never jumps too far between frames and ends
    /// within 15 pixels of where it started. For example, a press at (100,200) released at
    /// (108,210) moves about 12.8 pixels, so showCanvas plays.
    /// </summary>
    private void checkedActivateCanvasVideo() {
        if (Input.GetButtonDown("Fire1")) {
            acumInitial = Input.mousePosition;
            acum = Input.mousePosition;
            MostrarCanvas = true;
        }
        if (Input.GetButton("Fire1")) {
            if (Mathf.Abs(Input.mousePosition.x - acum.x) + Mathf.Abs(Input.mousePosition.y - acum.y) > sensivilityLeftRight*4000) {
                MostrarCanvas = false;
            }
            acum = Input.mousePosition;
        }
        
        if (Input.GetButtonUp("Fire1")) {
            
            if (MostrarCanvas) {
                // The controls open only when layer 0 is in none of the three canvas states, so an
                // animation already showing or hiding the controls is not restarted.
                bool isHide = animacionCanvasVideo.GetCurrentAnimatorStateInfo(0).IsName("hideCanvas") ||
                    animacionCanvasVideo.GetCurrentAnimatorStateInfo(0).IsName("showCanvas");
                bool isShow = animacionCanvasVideo.GetCurrentAnimatorStateInfo(0).IsName("activeCanvas");
                if ((acumInitial - Input.mousePosition).magnitude < 15 && !(isHide || isShow)) {
                    animacionCanvasVideo.Play("showCanvas");
                }
            }
        }
    }
}
