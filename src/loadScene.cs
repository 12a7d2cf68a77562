/*
 * Forwards a button call to the controllerMainMenu on the scene object named Controller, which it
 * finds by name on every call.
 */
using UnityEngine;

public class loadScene : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void loadMainScene(){
		GameObject.Find ("Controller").GetComponent<controllerMainMenu> ().loadShowRoomsScene ();
	}
}
