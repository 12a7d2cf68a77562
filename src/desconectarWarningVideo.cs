using UnityEngine;


public class desconectarWarningVideo : MonoBehaviour {

	public GameObject panelWarning;

	public GameObject Warning;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void desconectar(){

		Warning.SetActive (false);

		panelWarning.SetActive (false);

	}

}
