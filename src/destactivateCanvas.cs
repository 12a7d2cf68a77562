/*
 * An empty component: its three public methods do nothing, so events bound to them have no effect.
 */
using UnityEngine;

public class destactivateCanvas : MonoBehaviour {
	

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	}

	public void desactivateCanvas(){
	}

	public void activateCanvas(){
	}

	public void hideCanvas(){
	}
}
