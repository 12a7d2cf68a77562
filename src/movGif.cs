using UnityEngine;

public class movGif : MonoBehaviour {
	public Texture [] texturas;


	private int framesPerSecond = 10;
	private Renderer r;
	private int i;

	// Use this for initialization
	void Start () { 
		r = gameObject.GetComponent<Renderer>();
	}
	
	// Update is called once per frame
	void Update () {
		i = (int)(Time.time * framesPerSecond) % texturas.Length;
		r.material.mainTexture = texturas [i];
	}
}
