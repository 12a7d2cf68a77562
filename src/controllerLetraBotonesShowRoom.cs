/*
 * Hides the GameObject this component is on and shows three other icons in its place.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class controllerLetraBotonesShowRoom : MonoBehaviour {

    /// <summary>
    /// Each of the three must be assigned, or activateShowRoomMenu throws partway after hiding
    /// itself.
    /// </summary>
    public GameObject iconoOtro1;
    public GameObject iconoOtro2;
    public GameObject iconoOtro3;
	void Start () {
	
	}
	
	void Update () {
	
	}
    public void activateShowRoomMenu()
    {
        gameObject.SetActive(false);
        iconoOtro1.SetActive(true);
        iconoOtro2.SetActive(true);
        iconoOtro3.SetActive(true);
    }
}
