using UnityEngine;


public class desconectarWarning : MonoBehaviour {

	public GameObject WarningV;
	public GameObject WarningH;
	public GameObject WarningC;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void desconectar(){
	
		WarningV.SetActive (false);
		WarningH.SetActive (false);
		WarningC.SetActive (false);
	}

}
