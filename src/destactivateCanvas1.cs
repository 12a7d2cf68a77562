/*
 * An empty component: no method reads its serialized field, and its three public methods do
 * nothing.
 */
using UnityEngine;

public class destactivateCanvas1 : MonoBehaviour {

	public YoutubeVideo Y;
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
