using UnityEngine;
using System;
using System.IO;
using UnityEngine.UI;

public class CapturePhoto : MonoBehaviour {

	// Texture of the photo.
	public Texture2D m_Texture;
	// Canvas vertical.
	public GameObject CanvasVertical;
	// Canvas horizontal.
	public GameObject CanvasHorizontal;
	// Guardar la imagen al finalizar el frame.
	private bool wait1 = false;
	private bool wait2 = false;
	private bool waitV1 = false;
	private bool waitV2 = false;
	// Direccion final de la imagen.
	public string destinationFinal;
	// Direccion temporal de la imagen.
	public string destinationTemp;
	// Imagen que se comparte vertical.
	public Image imageShareVertical;
	// Imagen que se comparte horizontal.
	public Image imageShareHorizontal;
	// Imagen que se checa vertical para compartir. 
	public Image videoShareVertical;
	// Imagen que se checa horizontal para compartir.
	public Image videoShareHorizontal;
	// Nombre del archivo.
	public string filename;

	// Confirmamos que seteamos en el inicio la cámara trasera. 
	private bool cameraBack = true;

	// Use this for initialization
	void Start () {
		cameraBack = true;
	}

	// Update is called once per frame
	void Update () {
		// Guardar la imagen al finalizar el frame.
		if (wait1) {
			wait1 = false;
			wait2 = true;
		} else if (wait2) {
			wait2 = false;
			takeScreenShot2();
		}
		// Guardar la imagen de la grabación al finalizar el frame.
		if (waitV1) {
			waitV1 = false;
			waitV2 = true;
		} else if (waitV2) {
			waitV2 = false;
			takeScreenShotToVideo2();
		}
	}

	// Captura de screenshot para la foto.
	public void takeScreenShot()
	{
		// Disable canvas
		if (ControllerInterfaceAR.activateVertical)
		{
			CanvasVertical.SetActive (false);
		}
		if (ControllerInterfaceAR.activateHorizontal) {
			CanvasHorizontal.SetActive (false);
		}

		wait1 = true;
	}

	// Cambiamos el enfoque de la cámara.
	public void changeCameraMode()
	{
		if (cameraBack) {
			Vuforia.CameraDevice.Instance.Stop ();
			Vuforia.CameraDevice.Instance.Init (Vuforia.CameraDevice.CameraDirection.CAMERA_FRONT);
			Vuforia.CameraDevice.Instance.Start ();
			cameraBack = false;
		} else {
			Vuforia.CameraDevice.Instance.Stop ();
			Vuforia.CameraDevice.Instance.Init (Vuforia.CameraDevice.CameraDirection.CAMERA_BACK);
			Vuforia.CameraDevice.Instance.Start ();
			cameraBack = true;
		}
	}

	// Capturar las intancias de la foto para guardarla.
	public void takeScreenShot2()
	{
		// Attributos de la imagen.
		int width = Screen.width;	
		int height = Screen.height;	

		m_Texture = new Texture2D(width, height, TextureFormat.RGB24, true);	
		m_Texture.ReadPixels (new Rect (0, 0, width, height), 0, 0);
		m_Texture.Apply ();

		// Guardado de la imagen.
		filename = "Screenshot_" + DateTime.Now.ToString("yyyy-MM-dd-HHmmss");
			destinationFinal = "/sdcard/DCIM/Norvale/" + filename;
		destinationTemp = Path.Combine( Application.temporaryCachePath, filename);
		Rect rec = new Rect(0, 0, m_Texture.width, m_Texture.height);	

		// Set image in ShareApp
		imageShareVertical.sprite = Sprite.Create (m_Texture, rec, new Vector2 (0, 0), 0.01f);
		imageShareHorizontal.sprite = Sprite.Create (m_Texture, rec, new Vector2 (0, 0), 0.01f);

		// Enable canvas

		if (ControllerInterfaceAR.activateVertical)
		{
			CanvasVertical.SetActive (true);
		}
		if (ControllerInterfaceAR.activateHorizontal) {
			CanvasHorizontal.SetActive (true);
		}
	}

	// Capturar el Screenshot del video.
	public void takeScreenShotToVideo()
	{
		// Disable canvas
		if (ControllerInterfaceAR.activateVertical)
		{
			CanvasVertical.SetActive (false);
		}
		if (ControllerInterfaceAR.activateHorizontal) {
			CanvasHorizontal.SetActive (false);
		}

		waitV1 = true;
	}

	// Capturar las instancias de la foto de video para guardarla.
	public void takeScreenShotToVideo2()
	{

		// Attributos de la imagen.
		int width = Screen.width;	
		int height = Screen.height;	

		m_Texture = new Texture2D(width, height, TextureFormat.RGB24, true);	
		m_Texture.ReadPixels (new Rect (0, 0, width, height), 0, 0);
		m_Texture.Apply ();

		Rect rec = new Rect (0, 0, m_Texture.width, m_Texture.height);	

		videoShareVertical.sprite = Sprite.Create (m_Texture, rec, new Vector2 (0, 0), 0.01f);
		videoShareHorizontal.sprite = Sprite.Create (m_Texture, rec, new Vector2 (0, 0), 0.01f);

		// Enable canvas

		if (ControllerInterfaceAR.activateVertical)
		{
			CanvasVertical.SetActive (true);
		}
		if (ControllerInterfaceAR.activateHorizontal) {
			CanvasHorizontal.SetActive (true);
		}
	}
}
