using UnityEngine;
using UnityEngine.EventSystems;
public class ScrollActive : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if (EventSystem.current.IsPointerOverGameObject())
		{
			Debug.Log ("SIIUUU: "+this.gameObject.name);                                            
		}
	}
}
