/*
 * Drives the main portrait menu of a Unity app and hands control to the photo, 360-photo,
 * cardboard, digital-video, 360-video and AR modes. cambiarPantalla is the hub: it hides
 * everything through desactivarPantallas, shows one entry of pantallas and sets the static
 * InterfaceController.currentState. Update reads that state every frame to route the Escape key.
 * Choosing a showroom in elegirShowRoom sets currentShowRoom and showRoomActivo, and later calls
 * for download, delete, photos and video act on those. Leaving a mode restores portrait and
 * returns through cambiarPantalla, usually to screen 1, or to screen 5 after an initial video.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Collections.Generic;
using System;

/// <summary>
/// Reaches sibling controllers (controllerShowRoom, controllerDigital, controllerVR,
/// ControllerInterfaceAR) through inspector references and through shared static fields.
/// </summary>
public class MainController : MonoBehaviour {

	/// <summary>
	/// Layout choice for colocateIcono; each value names which of Foto, Video, Video360, IconoAR,
	/// IconoPDFGrande, IconoPDFArqus and Web are shown and where.
	/// </summary>
	public enum icono {
		video,foto,fotovideo,videovideo360,fotoAR,PDF,ARPDF,WEB,fotoPDF,videoPDF,PDFPDF
	};

	/// <summary>
	/// The integer value of each member indexes urls, urlsMostrar and Logos, and playVideo passes
	/// it to CD.irAVerVideo, so reordering members shifts all of these. Photo.selectShowRoom turns
	/// a GameObject name into a member with Enum.Parse, which throws if the name matches no member.
	/// </summary>
	public enum showRoom {
		Basa,
		Unique,
		Alba,
		Minerva,
		Lagos,
		Scenia,
		Rosae,
		Infinity,
		Zucchero, 
		Adagio, 
		Mentha,
        Arqus
	}

	//CONTROLLERS

	//AR
	public ControllerInterfaceAR CIAR;

	//INICIAL
	public int pantallaActual; // 0-->inicial -1-->promocion

	//OBJETOS
	public GameObject BarraSuperior;
	/// <summary>
	/// Indexed by screen number: 0 and 1 stand alone, 2 to 4 are drawn over 1, and 6 is drawn over
	/// 5 (see cambiarPantalla).
	/// </summary>
	public GameObject[] pantallas;
    public GameObject PanelGif;
    public GameObject PanelGifVideo;
    public GameObject PanelConfirmacion;
	public GameObject MainCanvas;
	public GameObject Fundido;
    public GameObject FundidoSuave;
    public GameObject PanelEvitarClicksRapidos;
    public GameObject Foto;
	public GameObject Video;
    public GameObject Video2;
    public GameObject Video360;
    public GameObject IconoAR;
    public GameObject IconoPDF;
    public GameObject IconoPDFGrande;
    public GameObject IconoPDFArqus;
    public GameObject IconoInfo;
    public GameObject Web;
    public GameObject ILOBEAticos;
    public GameObject hightQuality;
	public GameObject Descargar;
	public GameObject Borrar;
	public GameObject Fondo;
	public GameObject Atras;
	/// <summary>
	/// One logo per showRoom member, indexed by its integer value.
	/// </summary>
	public GameObject[] Logos;
	public GameObject urlLobe;
    public GameObject warningVideo;
    public GameObject PanelwarningVideo;
	/// <summary>
	/// One URL per showRoom member in enum order, opened by loadCurrentUrl.
	/// </summary>
	string[] urls = new string[]{"http://www.promotion1.example/","http://promotion2.example/","http://www.promotion3.example/","http://www.promotion4.example/","http://www.promotion5.example/","http://www.promotion6.example/","http://www.promotion7.example/","http://www.promotion8.example/","http://www.promotion9.example/","http://www.builder.example/index.php/portfolio-items/promotion10/","http://www.promotion11.example","http://www.promotion12.example"};
	string[] urlsMostrar = new string[]{"WWW.PROMOTION1.EXAMPLE","WWW.PROMOTION2.EXAMPLE","WWW.PROMOTION3.EXAMPLE","WWW.PROMOTION4.EXAMPLE","WWW.PROMOTION5.EXAMPLE","WWW.PROMOTION6.EXAMPLE","WWW.PROMOTION7.EXAMPLE","WWW.PROMOTION8.EXAMPLE","WWW.PROMOTION9.EXAMPLE","WWW.FALTA.COM","WWW.PROMOTION11.EXAMPLE","WWW.PROMOTION12.EXAMPLE"};

	//---------  FUNCIONES  ---------------

	public funcion f;

	//AR
	public GameObject canvasVertical;
	public GameObject canvasHorizontal;
	public GameObject canvasCardBoard;
	public GameObject Gif3;
	public GameObject PlanoRojoCardboard;

	public Camera camaraTocha;

	public GameObject camaraTochaObjeto;
	public GameObject camaraInicialCutre;
	/// <summary>
	/// Set to false by the first changeTo360Camera, so the camera objects are swapped only once;
	/// playVideo360couroutine also reads it to pick its wait time.
	/// </summary>
	bool firstTimeChangeCamera=true;

	//CardBoard----

	public Camera camaraLeft;
	public Camera camaraRight;

	/// <summary>
	/// Showroom that download, delete and photo calls act on; set in elegirShowRoom, but only for
	/// members whose case assigns it.
	/// </summary>
	public GameObject showRoomActivo;

	/// <summary>
	/// Indexed by a - 1 in elegirShowRoom, where a runs from 1 to 5.
	/// </summary>
	public GameObject[] showRooms;

	public GvrHead cH;

	public showRoom currentShowRoom;

	//OBLIGATORIAS**** E INICIAL
	public GameObject UrlPromotionTexto;

	//DIGITAL
	public controllerDigital CD;

	//VR
	public controllerVR CVR;


	public GameObject moduloGlobal;
	public GameObject moduloDigital;
	public GameObject moduloVR;
	public GameObject moduloAR;

	/// <summary>
	/// True when the video was started from the start screen, so salirVideoDigital returns to
	/// screen 5 rather than 1.
	/// </summary>
	bool videoInicial;



	public GameObject panelInfo;


    // Use this for initialization
    void Start () {
		// pantallaActual starts at 0; the next lines check the downloaded files, show screen 0 and
		// lock portrait.
		pantallaActual = 0;
		f.checkDownloadFiles ();
		cambiarPantalla (0);
		Screen.orientation = ScreenOrientation.Portrait;
		StartCoroutine (evitarClicks());
        // On screens more than twice as tall as wide, for example 2340/1080 ≈ 2.17, panelInfo is
        // inset 8% at top and bottom, with zero offsets so it fills the anchors exactly.
        if (((float)Screen.height / Screen.width) > 2f)
        {
            panelInfo.GetComponent<RectTransform>().anchorMin = new Vector2(0, 0.08f);
            panelInfo.GetComponent<RectTransform>().anchorMax = new Vector2(1, 0.92f);
            panelInfo.GetComponent<RectTransform>().offsetMin = new Vector2(0, 0);
            panelInfo.GetComponent<RectTransform>().offsetMax = new Vector2(0, 0);

        }
    }

    /// <summary>
    /// Hides the click-blocking panel 0.5 s after start, so taps made during startup reach nothing.
    /// </summary>
    IEnumerator evitarClicks()
    {
        yield return new WaitForSeconds(0.5f);
        PanelEvitarClicksRapidos.SetActive(false);
    }
		
	// Update is called once per frame
	void Update () {
		// Dispatches the Escape key by the current state. The menu states step back through atras;
		// verFotos also follows device orientation each frame; the video states leave their
		// module.
		if (InterfaceController.currentState == InterfaceController.state.Promocion) {
			if (Input.GetKeyDown (KeyCode.Escape)) {
				atras ();
			}
		} else if (InterfaceController.currentState == InterfaceController.state.Inicial) {
			if (Input.GetKeyDown (KeyCode.Escape)) {
				atras ();
			}
		} else if (InterfaceController.currentState == InterfaceController.state.Fotos) {
			if (Input.GetKeyDown (KeyCode.Escape)) {
				atras ();
			}
		} else if (InterfaceController.currentState == InterfaceController.state.pantallaInicioVideos) {
			if (Input.GetKeyDown (KeyCode.Escape)) {
				atras ();
			}
		} else if (InterfaceController.currentState == InterfaceController.state.verFotos) {
			// In 360 mode checkit also forces a landscape orientation, while in cardboard mode
			// checkCardoard only flips between left and right landscape.
			if (!GvrViewer.Instance.VRModeEnabled) {
				checkit ();
			} else if (GvrViewer.Instance.VRModeEnabled) {
				checkCardoard ();
			}

			if (Input.GetKeyDown (KeyCode.Escape)) {
				backIOS ();
			}
		} else if (InterfaceController.currentState == InterfaceController.state.modoDigitalIntermedio || InterfaceController.currentState == InterfaceController.state.modoVideoDigital) {
			if (Input.GetKeyDown (KeyCode.Escape)) {
				salirVideoDigital ();
			}
		} else if (InterfaceController.currentState == InterfaceController.state.modoVRIntermedio || InterfaceController.currentState == InterfaceController.state.modoVideo360) {
			if (Input.GetKeyDown (KeyCode.Escape)) {
				salirVideo360 ();
			}
		}
	}
		
	/// <summary>
	/// Forwards to the active showroom, so a showroom must have been chosen first.
	/// </summary>
	public void cancelarDescarga(){
		showRoomActivo.GetComponent<controllerShowRoom> ().cancelar ();
	}


	//DESDE ios
	public void backIOS(){
		// Acts only while viewing photos: from the 360 view it leaves photos entirely, and from
		// cardboard it returns to the 360 view.
		if (InterfaceController.currentState == InterfaceController.state.verFotos) {
			if (!GvrViewer.Instance.VRModeEnabled) {
				Debug.Log ("FUUUUUUUUUUUUUUUUUUUUUUUUUUUUUUUUUUUUUUUUU 1");
				exitPhotos();
			} else {
				Debug.Log ("FUUUUUUUUUUUUUUUUUUUUUUUUUUUUUUUUUUUUUUUUU 2");
				Debug.Log ("Imposible 2");
				changeTo360 ();
			}
		}
	}

	/// <summary>
	/// Reverses startPhotos: shows the menu canvas again, lets the showroom leave its photo view,
	/// restores portrait, resets the head tracker and shows screen 1.
	/// </summary>
	public void exitPhotos(){
		MainCanvas.SetActive (true);
		showRoomActivo.GetComponent<controllerShowRoom> ().exitFotos ();
		Screen.orientation = ScreenOrientation.Portrait;
		cH.resetAll ();
		cambiarPantalla (1);
	}


	public void changeTo360Camera(){
		if (firstTimeChangeCamera) {
			camaraTochaObjeto.SetActive (true);
			camaraInicialCutre.SetActive (false);
			firstTimeChangeCamera = false;
		}
		// Runs on every call, even after the first one has already swapped the cameras.
		cH.trackRotation = true;
	}


	/// <summary>
	/// Hides every screen and overlay; cambiarPantalla calls it before enabling its target, so no
	/// earlier screen stays visible.
	/// </summary>
	public void desactivarPantallas(){
		for (int i = 0; i < pantallas.Length; i++) {
			pantallas [i].SetActive (false);
		}
		Atras.SetActive (false);
		PanelConfirmacion.SetActive (false);

		//AR
		canvasVertical.SetActive(false);
		canvasHorizontal.SetActive(false);
		canvasCardBoard.SetActive (false);

		Fundido.SetActive (false);
        warningVideo.SetActive(false);
        PanelwarningVideo.SetActive(false);
        PanelGif.SetActive (false);
        PanelGifVideo.SetActive(false);
        FundidoSuave.SetActive(false);
	}

	/// <summary>
	/// Shows a fade and locks landscape on the side the device is held, with LandscapeRight for any
	/// other orientation. After 0.5 s it hides the menu and enters verFotos, which makes Update
	/// start its orientation checks. It then switches to the 360 camera, enables auto rotation and
	/// starts streaming the active showroom's photos.
	/// </summary>
	IEnumerator startPhotos(){
		Fundido.SetActive(true);
		if (Input.deviceOrientation == DeviceOrientation.LandscapeLeft) {
			Screen.orientation = ScreenOrientation.LandscapeLeft;
		} else {
			Screen.orientation = ScreenOrientation.LandscapeRight;
		}
		yield return new WaitForSeconds(0.5f);
		Fundido.SetActive(false);
		MainCanvas.SetActive (false);
		InterfaceController.currentState = InterfaceController.state.verFotos;
		changeTo360Camera ();
		cH.resetOrientation ();
		showRoomActivo.SetActive (true);
		Screen.orientation = ScreenOrientation.AutoRotation;
		showRoomActivo.GetComponent<controllerShowRoom> ().DescargarStreammingVer ();
		showRoomActivo.GetComponent<controllerShowRoom> ().firstTime = true;
	}

	public void play(){

		StartCoroutine(startPhotos());
	}

	/// <summary>
	/// Shows screen 3, the download screen over screen 1, then runs the active showroom's download
	/// coroutine.
	/// </summary>
	public void descargar(){
		cambiarPantalla (3);
		StartCoroutine(showRoomActivo.GetComponent<controllerShowRoom> ().DescargarShowRoom());
	}

	/// <summary>
	/// Back navigation from pantallaActual: 0→5, 1→0, 2→1, 4→1, 6→5. Screens 3 and 5 have no entry,
	/// so Escape does nothing there.
	/// </summary>
	public void atras(){
		if (pantallaActual == 0) {
			cambiarPantalla (5);
		} else if (pantallaActual == 1) {
			cambiarPantalla (0);
		} else if (pantallaActual == 2) {
			cambiarPantalla (1);
		} else if (pantallaActual == 4) {
			cambiarPantalla (1);
		} else if (pantallaActual == 6) {
			cambiarPantalla (5);
		}
	}

	/// <summary>
	/// n must be a valid index into pantallas, or the indexing throws. Screens 2, 3 and 4 also show
	/// screen 1 beneath them and set the Fotos state. Screen 6 also shows screen 5 and the
	/// hightQuality object. Screen 5 is the only one without the back button.
	/// </summary>
	public void cambiarPantalla(int n){
		Debug.Log ("Cambiar a pantalla n: "+n);
		pantallaActual = n;
		BarraSuperior.SetActive (true);
		desactivarPantallas ();
		pantallas [n].SetActive (true);
		MainCanvas.SetActive (true);
		hightQuality.SetActive (false);
		if (pantallaActual==5) {
			Atras.SetActive (false);	
		} else {
			Atras.SetActive (true);	
		}
		if (n == 2 || n == 3 || n == 4) {
			pantallas [1].SetActive (true);
			InterfaceController.currentState = InterfaceController.state.Fotos;
		} 
		if (n == 5) {
			hightQuality.SetActive (true);
			InterfaceController.currentState = InterfaceController.state.pantallaInicio;
		}
		if(n==0){
			InterfaceController.currentState = InterfaceController.state.Inicial;
		}
		else if(n==1){
			InterfaceController.currentState = InterfaceController.state.Promocion;
		}
		if (n == 6) {
			pantallas [5].SetActive (true);
			hightQuality.SetActive (true);
			InterfaceController.currentState = InterfaceController.state.pantallaInicioVideos;
		}
	}

	void desactivateLogos(){
		for (int i = 0; i < Logos.Length; i++) {
			Logos [i].SetActive (false);
		}
	}

	/// <summary>
	/// Sets up screen 1 for showroom n: logo, promotion text, background, icon layout and the
	/// download or delete button. Only the cases that set a give showRoomActivo a new value and
	/// update Descargar/Borrar. For example, Lagos gives a = 4, so showRooms[3] becomes active and
	/// comprobarFotosDescargadas(4) picks the button. Rosae and Infinity both use a = 5.
	/// </summary>
	public void elegirShowRoom(showRoom n){
		currentShowRoom = n;
		cambiarPantalla (1);
		desactivateLogos ();
		Logos [(int)currentShowRoom].SetActive (true);
		urlLobe.SetActive (true);
		int a = 0;
		if (urlsMostrar [(int)currentShowRoom].Equals ("WWW.FALTA.COM")) {
			UrlPromotionTexto.SetActive(false);
		} else {
			UrlPromotionTexto.SetActive(true);
		}
		UrlPromotionTexto.GetComponent<Text> ().text = urlsMostrar[(int)currentShowRoom];
        IconoPDF.SetActive(false);
        IconoInfo.SetActive(true);
        ILOBEAticos.SetActive(false);
        // Loads a sprite named "Fondo_" plus the member name, such as "Fondo_Basa", and falls back
        // to "Fondo_Gris" when Resources has none.
        Sprite fon = Resources.Load<Sprite>("Fondo_" + currentShowRoom.ToString ());
		if (fon != null) {
			Fondo.GetComponent<Image> ().sprite = fon;
		} else {
			Fondo.GetComponent<Image> ().sprite = Resources.Load<Sprite> ("Fondo_Gris");
		}
		switch (currentShowRoom) {
		case showRoom.Basa:
			a = 1;
			showRoomActivo = showRooms [a - 1];
			colocateIcono (icono.fotoAR);
            IconoPDF.SetActive(true);
            break;
		case showRoom.Unique:
			a = 2;
			showRoomActivo = showRooms [a - 1];
			colocateIcono (icono.fotovideo);
			break;
		case showRoom.Alba:
			colocateIcono (icono.videoPDF);
			break;
		// Runs after colocateIcono, which shows Video for videovideo360, so here Video is swapped
		// for Video2. Reversing the order would undo this.
		case showRoom.Minerva:
			colocateIcono (icono.videovideo360);
            IconoPDF.SetActive(true);
            Video.SetActive (false);
            Video2.SetActive(true);
            ILOBEAticos.SetActive(true);
            break;
		case showRoom.Lagos:
			a = 4;
			showRoomActivo = showRooms [a - 1];
			colocateIcono (icono.fotovideo);
            IconoPDF.SetActive(true);
            break;
		case showRoom.Scenia:
			a = 3;
			showRoomActivo = showRooms [a - 1];
			colocateIcono (icono.fotoAR);
            IconoPDF.SetActive(true);
            break;
		case showRoom.Rosae:
			a = 5;
			showRoomActivo = showRooms [a - 1];
			colocateIcono (icono.ARPDF);
			break;
		case showRoom.Infinity:
			a = 5;
			showRoomActivo = showRooms [a - 1];
			colocateIcono (icono.fotoPDF);
			break;
		case showRoom.Zucchero:
			colocateIcono (icono.PDF);
			break;
		case showRoom.Adagio:
			colocateIcono (icono.PDF);
			break;
		case showRoom.Arqus:
			colocateIcono (icono.PDF);
			break;
		case showRoom.Mentha:
			IconoInfo.SetActive(false);
            colocateIcono (icono.WEB);
			break;
		}

		// With a still 0 (Alba, Minerva, Zucchero, Adagio, Arqus, Mentha), showRoomActivo keeps
		// its earlier value and the download and delete buttons stay as they were.
		if (showRoomActivo != null) {
			showRoomActivo.SetActive (true);
			if (a != 0) {
				if (f.comprobarFotosDescargadas (a)) {
					Descargar.SetActive (false);
					Borrar.SetActive (true);
				} else {
					Descargar.SetActive (true);
					Borrar.SetActive (false);
				}
			}
		}
	}

	/// <summary>
	/// First hides the secondary icons, then each case sets Video and Foto explicitly and anchors
	/// the visible icons. Pairs use a top slot (y 0.556–0.83 or 0.58–0.812) and a bottom slot (y
	/// 0.308–0.53), while single icons are centered at y 0.435–0.656.
	/// </summary>
	void colocateIcono(icono i){
        Video2.SetActive(false);
        Video360.SetActive(false);
        IconoAR.SetActive(false);
        IconoPDFGrande.SetActive(false);
        Web.SetActive(false);
        IconoPDFArqus.SetActive(false);
		switch (i) {
		case icono.foto:
			Video.SetActive (false);
			Foto.SetActive (true);
			Foto.GetComponent<RectTransform> ().anchorMin = new Vector2 (0.204f, 0.41f);
			Foto.GetComponent<RectTransform> ().anchorMax = new Vector2 (0.793f, 0.68f);
			break;
		case icono.video:
			Video.SetActive (true);
			Foto.SetActive (false);
			Video.GetComponent<RectTransform> ().anchorMin = new Vector2 (0.281f, 0.435f);
			Video.GetComponent<RectTransform> ().anchorMax = new Vector2 (0.719f, 0.656f);
			break;
		case icono.fotovideo:
			Video.SetActive (true);
			Foto.SetActive (true);
			Foto.GetComponent<RectTransform> ().anchorMin = new Vector2 (0.204f, 0.556f);
			Foto.GetComponent<RectTransform> ().anchorMax = new Vector2 (0.793f, 0.83f);
			Video.GetComponent<RectTransform> ().anchorMin = new Vector2 (0.281f, 0.308f);
			Video.GetComponent<RectTransform> ().anchorMax = new Vector2 (0.719f, 0.53f);
			break;
        case icono.videovideo360:
            Video.SetActive(true);
            Video360.SetActive(true);
            Foto.SetActive(false);
            Video.GetComponent<RectTransform>().anchorMin = new Vector2(0.281f, 0.58f);
            Video.GetComponent<RectTransform>().anchorMax = new Vector2(0.719f, 0.812f);
            Video360.GetComponent<RectTransform>().anchorMin = new Vector2(0.281f, 0.308f);
            Video360.GetComponent<RectTransform>().anchorMax = new Vector2(0.719f, 0.53f);
            break;
        case icono.fotoAR:
            Video.SetActive(false);
            Foto.SetActive(true);
            IconoAR.SetActive(true);
            Foto.GetComponent<RectTransform>().anchorMin = new Vector2(0.204f, 0.556f);
            Foto.GetComponent<RectTransform>().anchorMax = new Vector2(0.793f, 0.83f);
            IconoAR.GetComponent<RectTransform>().anchorMin = new Vector2(0.281f, 0.308f);
            IconoAR.GetComponent<RectTransform>().anchorMax = new Vector2(0.719f, 0.53f);
            break;
        case icono.PDF:
            Video.SetActive(false);
            Foto.SetActive(false);
            IconoPDFGrande.SetActive(true);
            IconoPDFGrande.GetComponent<RectTransform>().anchorMin = new Vector2(0.281f, 0.435f);
            IconoPDFGrande.GetComponent<RectTransform>().anchorMax = new Vector2(0.719f, 0.656f);
            break;
        case icono.ARPDF:
            Video.SetActive(false);
            Foto.SetActive(false);
            IconoPDFGrande.SetActive(true);
            IconoAR.SetActive(true);
            IconoAR.GetComponent<RectTransform>().anchorMin = new Vector2(0.281f, 0.58f);
            IconoAR.GetComponent<RectTransform>().anchorMax = new Vector2(0.719f, 0.812f);
            IconoPDFGrande.GetComponent<RectTransform>().anchorMin = new Vector2(0.281f, 0.308f);
            IconoPDFGrande.GetComponent<RectTransform>().anchorMax = new Vector2(0.719f, 0.53f);
            break;
        case icono.fotoPDF:
            Video.SetActive(false);
            Foto.SetActive(true);
            IconoPDFGrande.SetActive(true);
            Foto.GetComponent<RectTransform>().anchorMin = new Vector2(0.204f, 0.556f);
            Foto.GetComponent<RectTransform>().anchorMax = new Vector2(0.793f, 0.83f);
            IconoPDFGrande.GetComponent<RectTransform>().anchorMin = new Vector2(0.281f, 0.308f);
            IconoPDFGrande.GetComponent<RectTransform>().anchorMax = new Vector2(0.719f, 0.53f);
            break;
        case icono.videoPDF:
            Video.SetActive(true);
            Foto.SetActive(false);
            IconoPDFGrande.SetActive(true);
            Video.GetComponent<RectTransform>().anchorMin = new Vector2(0.281f, 0.58f);
            Video.GetComponent<RectTransform>().anchorMax = new Vector2(0.719f, 0.812f);
            IconoPDFGrande.GetComponent<RectTransform>().anchorMin = new Vector2(0.281f, 0.308f);
            IconoPDFGrande.GetComponent<RectTransform>().anchorMax = new Vector2(0.719f, 0.53f);
            break;
        case icono.WEB:
            Video.SetActive(false);
            Foto.SetActive(false);
            Web.SetActive(true);
            Web.GetComponent<RectTransform>().anchorMin = new Vector2(0.281f, 0.435f);
            Web.GetComponent<RectTransform>().anchorMax = new Vector2(0.719f, 0.656f);
            break;
        case icono.PDFPDF:
            Video.SetActive(false);
            Foto.SetActive(false);
            IconoPDFGrande.SetActive(true);
            IconoPDFArqus.SetActive(true);
            IconoPDFArqus.GetComponent<RectTransform>().anchorMin = new Vector2(0.281f, 0.58f);
            IconoPDFArqus.GetComponent<RectTransform>().anchorMax = new Vector2(0.719f, 0.812f);
            IconoPDFGrande.GetComponent<RectTransform>().anchorMin = new Vector2(0.281f, 0.308f);
            IconoPDFGrande.GetComponent<RectTransform>().anchorMax = new Vector2(0.719f, 0.53f);
            break;
        }
	}

	/// <summary>
	/// Flips the screen only when it shows the opposite landscape to the device's, so portrait and
	/// face-up readings leave it unchanged.
	/// </summary>
	void checkCardoard(){
		if (Input.deviceOrientation == DeviceOrientation.LandscapeLeft && Screen.orientation == ScreenOrientation.LandscapeRight) {
			Screen.orientation = ScreenOrientation.LandscapeLeft;
		} else if (Input.deviceOrientation == DeviceOrientation.LandscapeRight && Screen.orientation == ScreenOrientation.LandscapeLeft) {
			Screen.orientation = ScreenOrientation.LandscapeRight;
		}
	}

	/// <summary>
	/// Like checkCardoard, but also restores the horizontal canvas and forces LandscapeLeft when
	/// the screen is not landscape, for example after startPhotos sets AutoRotation.
	/// </summary>
	void checkit(){
		if (!canvasHorizontal.activeSelf) {
			canvasVertical.SetActive (false);
			canvasHorizontal.SetActive (true);
		}
		if (Input.deviceOrientation == DeviceOrientation.LandscapeLeft && Screen.orientation == ScreenOrientation.LandscapeRight) {
			Screen.orientation = ScreenOrientation.LandscapeLeft;
        } else if (Input.deviceOrientation == DeviceOrientation.LandscapeRight && Screen.orientation == ScreenOrientation.LandscapeLeft) {
            Screen.orientation = ScreenOrientation.LandscapeRight;
		} else if(Screen.orientation !=ScreenOrientation.LandscapeRight && Screen.orientation!=ScreenOrientation.LandscapeLeft){
            Screen.orientation =ScreenOrientation.LandscapeLeft;
		}
	}

	//AR ----

	public void changeToCardboard(){
		canvasVertical.SetActive (false);
		canvasHorizontal.SetActive (false);
        Screen.orientation = ScreenOrientation.LandscapeLeft;
        canvasCardBoard.SetActive (true);
		GvrHead.acum=Vector3.zero;
		Gif3.SetActive (true);
	
			GvrViewer.Instance.VRModeEnabled = true;
		checkCardoard ();
	}

	/// <summary>
	/// Leaves cardboard mode: both eye cameras go back to a black background with skybox clearing,
	/// the screen is kept awake and VR mode is disabled. checkit then restores the horizontal
	/// canvas and landscape.
	/// </summary>
	public void changeTo360(){
		PlanoRojoCardboard.SetActive(false);
			camaraLeft.backgroundColor = new Color (0,0,0);
			camaraLeft.clearFlags = CameraClearFlags.Skybox; 
			camaraRight.backgroundColor = new Color (0,0,0);
			camaraRight.clearFlags = CameraClearFlags.Skybox;

		Gif3.SetActive (false);
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		canvasCardBoard.SetActive(false);
			GvrViewer.Instance.VRModeEnabled = false;
			Debug.Log ("dasdasdasdasdasdasdasdasdasdas");
			checkit ();
	}

	public void siguienteFoto(){
		// The flag is false here and true in siguienteFotoCardboard, telling the showroom which
		// view requested the next photo.
		showRoomActivo.GetComponent<controllerShowRoom> ().siguienteFoto (false);
	}

	public void siguienteFotoCardboard(){
		showRoomActivo.GetComponent<controllerShowRoom> ().siguienteFoto (true);
	}

	public void anteriorFoto(){
		showRoomActivo.GetComponent<controllerShowRoom> ().anteriorFoto ();
	}

	/// <summary>
	/// Shows the confirmation panel over screen 1 without changing pantallaActual, so a later atras
	/// steps back from the screen that was current before.
	/// </summary>
	public void borrar(){
		PanelConfirmacion.SetActive (true);
		pantallas [2].SetActive (false);
	}

	public void borrarCancelado(){
		showRoomActivo.GetComponent<controllerShowRoom> ().panelConfirmacionShowRoom.SetActive(false);
		PanelConfirmacion.SetActive (false);
		atras ();
	}
	/// <summary>
	/// Hides both confirmation panels, starts the showroom's delete coroutine with the message to
	/// show, and steps back without waiting for the coroutine to finish.
	/// </summary>
	public void borrarConfirmado(){
				showRoomActivo.GetComponent<controllerShowRoom> ().panelConfirmacionShowRoom.SetActive(false);
		PanelConfirmacion.SetActive (false);
		StartCoroutine(showRoomActivo.GetComponent<controllerShowRoom> ().deleteShowRoom("FOTOS ELIMINADAS"));
		atras ();
	}

	/// <summary>
	/// Fixed video indexes go to CD.irAVerVideo: 13 here, 10 and 12 for the initial videos below;
	/// these are separate from the showroom indexes playVideo uses.
	/// </summary>
	public void playVideo2(){
		videoInicial = false;
		moduloGlobal.SetActive (false);
		moduloDigital.SetActive (true);
		CD.irAVerVideo (13);
	}

	public void showScreenVideo(){
		cambiarPantalla (4);
	}
	public void showScreenVideoInicial(){
		cambiarPantalla (6);
	}

	public void playVideoInicial(){
		moduloGlobal.SetActive (false);
		moduloDigital.SetActive (true);
		videoInicial = true;
		CD.irAVerVideo (10);
	}
	public void playVideoInicialSpot(){
		moduloGlobal.SetActive (false);
		moduloDigital.SetActive (true);
		videoInicial = true;
		CD.irAVerVideo (12);
	}



	public void playVideo(){
		videoInicial = false;
		//Scenia =5, Lagos =4, Unique = 1
		moduloGlobal.SetActive (false);
		moduloDigital.SetActive (true);
		// For example, Lagos has value 4, so video 4 is requested.
		CD.irAVerVideo ((int)currentShowRoom);

	}

	public void playVideo360(){
        videoInicial = false;
        StartCoroutine(playVideo360couroutine());

    }

    /// <summary>
    /// Waits 0.5 s behind the fade on the first camera swap and only 0.01 s afterwards. It then
    /// hides the global module, switches to the 360 camera, enables the VR module and plays VR
    /// video 0.
    /// </summary>
    IEnumerator playVideo360couroutine()
    {
        Fundido.SetActive(true);
        if (Input.deviceOrientation == DeviceOrientation.LandscapeLeft)
        {
            Screen.orientation = ScreenOrientation.LandscapeLeft;
        }
        else
        {
            Screen.orientation = ScreenOrientation.LandscapeRight;
        }
        if (firstTimeChangeCamera)
        {
            yield return new WaitForSeconds(0.5f);
        }
        else
        {
            yield return new WaitForSeconds(0.01f);
        }
        Fundido.SetActive(false);
        moduloGlobal.SetActive(false);
        changeTo360Camera();
        moduloVR.SetActive(true);
        cH.resetOrientation();
        CVR.irAVerVideo(0);
    }

	/// <summary>
	/// Lets the digital module reset first, then restores the global module and portrait and picks
	/// the return screen from videoInicial.
	/// </summary>
	public void salirVideoDigital(){
		CD.returnToVideoDigital ();
		moduloGlobal.SetActive (true);
		moduloDigital.SetActive (false);
		Screen.orientation = ScreenOrientation.Portrait;
		if (videoInicial) {
			cambiarPantalla (5);
		} else {
			cambiarPantalla (1);
		}
	}

	public void salirVideo360(){
		CVR.returnToVR ();
		moduloGlobal.SetActive (true);
		moduloVR.SetActive (false);
		Screen.orientation = ScreenOrientation.Portrait;
		cambiarPantalla (1);
	}

	/// <summary>
	/// Sets the modoAR state and static flags shared with ControllerInterfaceAR and autoFocus.
	/// Update has no branch for modoAR, so Escape is not handled here in that mode.
	/// </summary>
	public void changeToAR(){
		InterfaceController.currentState = InterfaceController.state.modoAR;
		moduloGlobal.SetActive (false);
		moduloAR.SetActive (true);
		ControllerInterfaceAR.activateHorizontal = false;
		ControllerInterfaceAR.activateVertical = false;
		ControllerInterfaceAR.blockScreen = true;
		autoFocus.check = true;
		CIAR.buttomInfoActivate ();

	}

	public void salirDeAR(){
		moduloGlobal.SetActive (true);
		moduloAR.SetActive (false);
		Screen.orientation = ScreenOrientation.Portrait;
		cambiarPantalla (1);
	}

	public void loadWebLobe(){
		Application.OpenURL ("http://www.builder.example/");
	}
	public void loadWebJunquera(){
		Application.OpenURL ("http://www.partner.example/");
	}
	public void loadCurrentUrl(){

		// Indexed by the showroom's integer value, so urls must keep one entry per showRoom member
		// in the same order.
		Application.OpenURL (urls[(int)currentShowRoom]);
	}

	public void loadWebFacebool(){
		Application.OpenURL ("https://www.facebook.com/examplebuilder/");
	}
	public void loadWebTwitter(){
		Application.OpenURL ("https://twitter.com/examplebuilder");
	}
	public void loadWebInstagram(){
		Application.OpenURL ("https://www.instagram.com/examplebuilder/");
	}
	public void loadWebLinkedin(){
		Application.OpenURL ("https://www.linkedin.com/company/example-builder");
	}

}
