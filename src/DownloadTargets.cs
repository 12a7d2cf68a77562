/*
 * Opens the printable target link for the showroom currently selected in MainController; showroom
 * values without a case open nothing.
 */
using UnityEngine;

public class DownloadTargets : MonoBehaviour {

	public MainController MC;
	/// <summary>
	/// The index order must match the switch below: 0 is Basa, 1 is Scenia and 2 is Rosae.
	/// </summary>
	private string[] urlTarget = {"http://www.norvale.example/www/AplicacionNorvale/IMG/Marcador_Basa.pdf", //BASA
									"http://www.norvale.example/www/AplicacionNorvale/IMG/Marcador_Scenia.pdf", //SCENIA
									"http://www.norvale.example/www/AplicacionNorvale/IMG/Marcador_Rosae.pdf"}; //ROSAE

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}


	public void downloadTargetPromocion()
	{
		switch(MC.currentShowRoom)
		{
		case MainController.showRoom.Basa:
			Application.OpenURL(urlTarget[0]);
			break;
		case MainController.showRoom.Scenia:
			Application.OpenURL(urlTarget[1]);
			break;
		case MainController.showRoom.Rosae:
			Application.OpenURL(urlTarget[2]);
			break;
		}
	}
}
