/*
 * Runs the main menu: it sets up the portrait UI, preloads scene 1 in the background, opens
 * external web pages and starts or leaves the digital video module. Update maps Escape to a back
 * action that depends on InterfaceController.currentState. Video playback is handed to
 * controllerDigital through CD, and leaving it restores the general canvas.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class controllerMainMenu : MonoBehaviour {

    public Animator a;
    public GameObject ModuloVideoDigital;
    public GameObject canvasGeneral;
    public controllerDigital CD;
    private AsyncOperation async;
    public GameObject GIF;

    public GameObject canvasVideoAux;
    public GameObject atras;

    void Start () {
        Screen.orientation = ScreenOrientation.Portrait;
        canvasVideoAux.SetActive(false);
        atras.SetActive(false);
        canvasGeneral.SetActive(true);
        ModuloVideoDigital.SetActive(false);
        // With allowSceneActivation false, the scene loads in the background but is held before
        // activation until loadShowRoomsScene sets it true.
        async = SceneManager.LoadSceneAsync(1);
        async.allowSceneActivation = false;

        GIF.SetActive(false);
    }
	
	void Update () {
        // Escape is also Android's back key. In either video state it closes the player, and on
        // the video start screen it goes back to the menu.
        if ((InterfaceController.currentState == InterfaceController.state.modoDigitalIntermedio ||
           InterfaceController.currentState == InterfaceController.state.modoVideoDigital) &&
            Input.GetKeyDown(KeyCode.Escape))
        {
            salirVideoDigital();
        }
        else if (InterfaceController.currentState == InterfaceController.state.pantallaInicioVideos
            && Input.GetKeyDown(KeyCode.Escape))
        {
            backScreenVideo();
        }
    }
    public void backIOS()
    {
        
    }
    public void changeToShowRoomScene()
    {
        GIF.SetActive(true);
        // Only sets the animator parameter; the scene itself is shown only when loadShowRoomsScene
        // is called.
        a.SetBool("cambio", true);
        
    }
    public void loadShowRoomsScene()
    {
        async.allowSceneActivation = true;
    }
    
    public void loadWebZalrerex()
    {
        Application.OpenURL("http://www.company.example/");
    }
    public void loadWebJunquera()
    {
        Application.OpenURL("http://www.development.example/");
    }
    public void loadWebFacebool()
    {
        Application.OpenURL("https://www.facebook.com/examplecompany/");
    }
    public void loadWebTwitter()
    {
        Application.OpenURL("https://twitter.com/examplecompany");
    }
    public void loadWebInstagram()
    {
        Application.OpenURL("https://www.instagram.com/examplecompany/");
    }
    public void loadWebLinkedin()
    {
        Application.OpenURL("https://www.linkedin.com/company/examplecompany");
    }
    public void activateVerVideo()
    {
        InterfaceController.currentState = InterfaceController.state.pantallaInicioVideos;
        canvasVideoAux.SetActive(true);
        atras.SetActive(true);
    }
    public void backScreenVideo()
    {
        InterfaceController.currentState = InterfaceController.state.Inicial;
        canvasVideoAux.SetActive(false);
        atras.SetActive(false);
    }
    public void playVideo1()
    {
        canvasGeneral.SetActive(false);
        ModuloVideoDigital.SetActive(true);
        // The numbers passed to irAVerVideo go on to media.loadVideo, so the two buttons request
        // video 10 and video 12.
        CD.irAVerVideo(10);
    }
    public void playVideo2()
    {
        canvasGeneral.SetActive(false);
        ModuloVideoDigital.SetActive(true);
        CD.irAVerVideo(12);
    }
    public void salirVideoDigital()
    {
        // returnToVideoDigital sets the Promocion state, and backScreenVideo below then sets
        // Inicial, so the menu always ends in Inicial.
        CD.returnToVideoDigital();
        canvasGeneral.SetActive(true);
        ModuloVideoDigital.SetActive(false);
        Screen.orientation = ScreenOrientation.Portrait;
        backScreenVideo();
    }

}
