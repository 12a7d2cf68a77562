using UnityEngine;

public class hideCube : MonoBehaviour {

	public GameObject Cube;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void hidecube(){
	
		Cube.SetActive (false);

	}

}
