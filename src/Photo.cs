using UnityEngine;
using UnityEngine.SceneManagement;
using System;
public class Photo : MonoBehaviour {

	public MainController mC;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	public void selectShowRoom(GameObject g){
		if (InterfaceController.currentState == InterfaceController.state.Inicial) {
			Debug.Log (g.name);
			mC.elegirShowRoom ((MainController.showRoom)Enum.Parse (typeof(MainController.showRoom), g.name));
		}
	}
}
