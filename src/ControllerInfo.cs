/*
 * Shows an info panel for the show room selected in MC and opens phone, email, map and PDF links
 * for it through Application.OpenURL. The phone, email, name and map arrays are parallel and are
 * indexed by the integer value of MainController.showRoom, so their order must follow that enum.
 * openInfo and openInfoMinerva set the shared InterfaceController.currentState to PromocionInfo,
 * show one logo and record in minervaActivo whether later link calls use the showRoom.Mentha slot
 * instead of MC.currentShowRoom. closeInfo, called directly or through Escape in Update, sets the
 * state back to Promocion and hides the panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class ControllerInfo : MonoBehaviour {

    public GameObject panelInfo;
	public MainController MC;

    public Text horario_GO;

    /// <summary>
    /// Set by the two open methods; while true, call, SendEmail and openMaps read the
    /// showRoom.Mentha slot instead of MC.currentShowRoom.
    /// </summary>
    private bool minervaActivo;

	/// <summary>
	/// One logo per show room, indexed by (int)showRoom; a room value at or past Logos.Length
	/// throws when a panel opens.
	/// </summary>
	public GameObject [] Logos;

	//phone numbers
	private string [] phoneNumber = { "900000001", //Basa
									"900000002", //Unique
		 							"900000003", //Alba
									"900000001", //Minerva
									"900000001", //Lagos
									"900000001", //Scenia
									"900000001", //Rosae
		 							"900000004", //Infinity
		 							"900000004",  //Zucchero
		 							"900000003", //Adagio
									"", //Mentha
									"900000005" //Arqus
	};

	//email
	private string [] email = {   "info@promocion-a.example", //Basa
						 		  "info@promocion-b.example",  //Unique
		 						  "info@promocion-c.example", //Alba
		 						  "info@promocion-d.example", //Minerva
		 						  "info@promocion-e.example", //Lagos		 
		 						  "info@promocion-f.example", //Scenia
		 					      "info@promocion-g.example", //Rosae
								  "info@promocion-h.example",//Infinity
								  "info@promocion-i.example",//Zucchero
								  "info@promocion-c.example",//adagio
								  "",//Mentha
								  "info@promocion-j.example"//arqus
	};

	//nombre de la promocion
	string[] nombrePromocion ={ "Basa de la Mora",
								"Edificio Unique",
								"Torre del Alba",
								"Residencial Minerva",
								"Lagos del sur",
								"Residencial Scenia",
								"Edificio Rosae",
								"Edificio Infinity",
								"Zucchero",
								"Adagio",
								"Mentha",
		 						"Arqus"};


	const string MAPA_BASA = "https://www.google.com/maps/place/Showroom+Promocion+A";
	const string MAPA_UNIQUE="https://www.google.com/maps/place/Showroom+Promocion+B";
	const string MAPA_ALBA="https://www.google.com/maps/place/Showroom+Promocion+C";
	const string MAPA_MINERVA="https://www.google.com/maps/place/Showroom+Promocion+D";
	const string MAPA_LAGOS="https://www.google.com/maps/place/Showroom+Promocion+E";
	const string MAPA_SCENIA="https://www.google.com/maps/place/Showroom+Promocion+F";
	const string MAPA_ROSAE="https://www.google.com/maps/place/Showroom+Promocion+G";
	const string MAPA_INFINITY="https://www.google.com/maps/place/Showroom+Promocion+B";
	const string MAPA_ZUCCHERO="https://www.google.com/maps/place/Showroom+Promocion+H"; 
	const string MAPA_ADAGIO="https://www.google.com/maps/place/Showroom+Promocion+C";
	const string MAPA_MENTHA="https://www.google.com/maps/place/Showroom+Promocion+I";
	const string MAPA_ARQUS = "https://www.google.com/maps/place/Showroom+Promocion+J";

	/// <summary>
	/// Same order as phoneNumber, email and nombrePromocion, so each entry is picked by
	/// (int)showRoom and adding a room means adding an entry in every array at the same position.
	/// </summary>
	string [] maps = { MAPA_BASA,
						MAPA_UNIQUE,
						MAPA_ALBA,
						MAPA_MINERVA,
						MAPA_LAGOS,
						MAPA_SCENIA,
						MAPA_ROSAE,
						MAPA_INFINITY,
						MAPA_ZUCCHERO,
						MAPA_ADAGIO,
		 				MAPA_MENTHA,
						MAPA_ARQUS
						};

	/// <summary>
	/// Not in showRoom order: pdf maps each room to its slot through a switch, and slot 4 is read
	/// only by pdfPortada.
	/// </summary>
	string [] PDF = {   "http://www.promotora.example/www/AplicacionInfo/PDF/carpetilla_Rosae.pdf", //Rosae
						"http://www.promotora.example/www/AplicacionInfo/PDF/carpetilla_Zucchero.pdf", //Zucchero
						"http://www.promotora.example/www/AplicacionInfo/PDF/carpetilla_Adagio.pdf", //Adagio
						"http://www.promotora.example/www/AplicacionInfo/PDF/carpetilla_Basa_Mora.pdf", //Basa de la Mora
		 				"http://www.promotora.example/www/AplicacionInfo/PDF/Folleto.pdf", //General
		 				"http://www.promotora.example/www/AplicacionInfo/PDF/Lagos_Del_Sur.pdf",
						"http://www.promotora.example/www/AplicacionInfo/PDF/Minerva.pdf",
						"http://www.promotora.example/www/AplicacionInfo/PDF/Scenia.pdf",
						"http://www.promotora.example/www/AplicacionInfo/PDF/Torre.pdf",
		 				"http://www.promotora.example/www/AplicacionInfo/PDF/Infinity.pdf",
						"http://www.promotora.example/www/AplicacionInfo/PDF/Arqus.pdf"
						};
	string PDFARQUS = "http://www.promotora.example/www/AplicacionInfo/PDF/Arqus_foto.pdf";


	/// <summary>
	/// Clears every logo so that, after the caller turns one on, only that one is visible.
	/// </summary>
	void desactivateLogos(){
		foreach (GameObject logo in Logos) {
			logo.SetActive(false);
		}
	}

	void updateInfoPanel(){
        horario_GO.text = "Lunes a viernes de 10 a 14 y de 17 a 20h \nSábados de 10 a 15h";
		desactivateLogos ();

        Debug.Log(MC.currentShowRoom);
        Debug.Log((int)MC.currentShowRoom + " : " + Logos.Length);
        // Runs after desactivateLogos so only the current room's logo stays on; the cast relies on
        // Logos matching the enum order.
        Logos [(int)MC.currentShowRoom].SetActive (true);
	}

	void Awake () {
        if (panelInfo != null)
            panelInfo.SetActive(false);      
	}
    public void openInfo()
    {
        // Cleared here so the link buttons go back to MC.currentShowRoom after an earlier
        // openInfoMinerva left it true.
        minervaActivo = false;
        InterfaceController.currentState = InterfaceController.state.PromocionInfo;
        updateInfoPanel();
		
        panelInfo.SetActive(true);
    }

    public void openInfoMinerva()
    {
        // Same steps as openInfo and updateInfoPanel, but the logo and later links use the fixed
        // showRoom.Mentha slot rather than MC.currentShowRoom.
        minervaActivo = true;
        InterfaceController.currentState = InterfaceController.state.PromocionInfo;

        horario_GO.text = "Lunes a viernes de 10 a 14 y de 17 a 20h \nSábados de 10 a 15h";

        desactivateLogos();
        Logos[(int)MainController.showRoom.Mentha].SetActive(true);

        panelInfo.SetActive(true);
    }


	// Update is called once per frame
	void Update () {
		// KeyCode.Escape also fires for the Android back button; the state check keeps it from
		// calling closeInfo while another screen is active.
		if (InterfaceController.currentState == InterfaceController.state.PromocionInfo && Input.GetKeyDown(KeyCode.Escape) ){
			closeInfo ();
		}
	}

    public void closeInfo(){
		InterfaceController.currentState = InterfaceController.state.Promocion;
        panelInfo.SetActive(false);
    }

    public void call(){
		string phoneNumberUrl = "tel://";
        if (minervaActivo)
        { 
            phoneNumberUrl = phoneNumberUrl + phoneNumber[(int)MainController.showRoom.Mentha];
        }
        else
        {
            phoneNumberUrl = phoneNumberUrl + phoneNumber[(int)MC.currentShowRoom];
        }
		Application.OpenURL (phoneNumberUrl);
    }

    public void SendEmail()
    {
        string emailToSend = string.Empty;

        if (minervaActivo)
        {
            emailToSend = email[(int)MainController.showRoom.Mentha];
        }
        else
        {
            emailToSend = email[(int)MC.currentShowRoom];
        }

        string subject = string.Empty;
        if (minervaActivo)
        { 
            // The subject is escaped so spaces and accented characters survive inside the mailto
            // URL.
            subject = MyEscapeURL("Promoción "+nombrePromocion[(int)MainController.showRoom.Mentha]+" - App Promotora");
        }
        else
        {
            subject = MyEscapeURL("Promoción " + nombrePromocion[(int)MC.currentShowRoom] + " - App Promotora");
        }
        
        string body = MyEscapeURL("");
        // Builds mailto:address?subject=...&body=..., and the default mail app opens a draft with
        // those fields filled in.
        Application.OpenURL("mailto:" + emailToSend + "?subject=" + subject + "&body=" + body);
	}

    string MyEscapeURL(string url)
    {
        return WWW.EscapeURL(url).Replace("+", "%20");
    }

    public void pdfArqus(){
        Application.OpenURL(PDFARQUS);
    }
    public void pdf()
    {
		// pdf does not read minervaActivo; any room without a case, such as Mentha, falls to
		// default and opens nothing.
		switch (MC.currentShowRoom) {
		case MainController.showRoom.Rosae:
			Application.OpenURL (PDF [0]);
			break;
		case MainController.showRoom.Zucchero:
			Application.OpenURL (PDF [1]);
			break;
		case MainController.showRoom.Adagio:
			Application.OpenURL (PDF [2]);
			break;
		case MainController.showRoom.Basa:
            Application.OpenURL (PDF [3]);
			break;
		case MainController.showRoom.Lagos:
			Application.OpenURL (PDF [5]);
			break;
		case MainController.showRoom.Minerva:
			Application.OpenURL (PDF [6]);
			break;
		case MainController.showRoom.Scenia:
			Application.OpenURL (PDF [7]);
			break;
		case MainController.showRoom.Alba:
			Application.OpenURL (PDF [8]);
			break;
		case MainController.showRoom.Infinity:
			Application.OpenURL (PDF [9]);
			break;
		case MainController.showRoom.Arqus:
			Application.OpenURL (PDF [10]);
			break;
		default:
			break;
		}
    }
    public void pdfPortada()
    {
        Application.OpenURL(PDF[4]);
    }


    public void openMaps(){
        // Same slot choice as call and SendEmail, and the maps entry is used unchanged as the URL.
        string mapUrl = string.Empty;
        if (minervaActivo)
        { 
            mapUrl = mapUrl + maps[(int)MainController.showRoom.Mentha];
        }
        else
        {
            mapUrl = mapUrl + maps[(int)MC.currentShowRoom];
        }
		Application.OpenURL (mapUrl);
    }



}
