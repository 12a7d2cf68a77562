/*
 * Switches off the GameObject held in g whenever hide is called.
 */
using UnityEngine;

public class hideObject : MonoBehaviour {
	public GameObject g;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void hide(){
		g.gameObject.SetActive (false);
	}
}
