/*
 * Holds the app-wide screen state in the static currentState and, only while that state is
 * Inicial, lets a vertical mouse or touch drag move scrollObject between the fixed Bottom and Top
 * heights. Other scripts such as ControllerInfo write currentState, so leaving Inicial stops the
 * scrolling.
 */
using UnityEngine;

public class InterfaceController : MonoBehaviour {
	public GameObject scrollObject;

	public enum state     { Inicial, Promocion, PromocionInfo, pantallaInicioVideos, modoVideoDigital, modoDigitalIntermedio, modoVRIntermedio, modoVideo360, Fotos, verFotos, pantallaInicio, modoAR};
	public static state currentState; 
	Vector3 mousePosition;
	public Vector3 mousePositionAux;
	float sensivilityUpDown;
	float sensivilityUpDownInitial = 10;
	float Top=2.9f;
	float Bottom =-3.91f;
	// Use this for initialization
	void Start () {
		currentState = state.Inicial;
		// Dragging the full screen height moves 10 world units; for example, at 1920 px a 192 px
		// drag moves 1 unit.
		sensivilityUpDown = sensivilityUpDownInitial / Screen.height;
	}
	
	// Update is called once per frame
	void Update () {
		switch(currentState){
		case state.Inicial:
			scroll();
			break;
		}
	}


	void scroll(){
		// Resetting mousePosition on press keeps the first frame's delta at zero, so the object
		// doesn't jump by the distance moved since the last drag.
		if(Input.GetMouseButtonDown(0)){
			mousePositionAux = Input.mousePosition;
			mousePosition = Input.mousePosition;
		}
		
		if(Input.GetMouseButton(0)){
			controlScrollPhotos ();
		}
		
		if (Input.GetMouseButtonUp(0)){			
			
		}
	}

	void controlScrollPhotos(){
		// Applies the move only if the new y stays strictly inside Bottom and Top; past a limit
		// the y snaps to that limit, and a new y exactly on a limit leaves the object where it is.
		if( (scrollObject.transform.position.y+(Input.mousePosition.y- mousePosition.y)*sensivilityUpDown)>Bottom
			&& (scrollObject.transform.position.y+(Input.mousePosition.y- mousePosition.y)*sensivilityUpDown)<Top){
				scrollObject.transform.position +=  new Vector3(0,(Input.mousePosition.y- mousePosition.y)*sensivilityUpDown,0);
		}else if (scrollObject.transform.position.y+(Input.mousePosition.y- mousePosition.y)*sensivilityUpDown<Bottom){
			Vector3 v = scrollObject.transform.position;
			v.y = Bottom;
			scrollObject.transform.position=v;			
		}else if (scrollObject.transform.position.y+(Input.mousePosition.y- mousePosition.y)*sensivilityUpDown>Top){
			Vector3 v = scrollObject.transform.position;
			v.y = Top;
			scrollObject.transform.position=v;
		}
		
		// Updated every frame so each delta covers only the motion since the previous frame.
		mousePosition = Input.mousePosition;
	}
}
