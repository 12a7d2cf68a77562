/*
 * Records rendered frames to an MP4 file on Android through a Java Capturing class called over
 * JNI. Start looks up the Java methods, reads the DCIM directory and creates a Capturing object
 * held as a global reference. If a method lookup or the object creation fails, capturingObject
 * stays zero and the capture calls return early. StartCapturing configures the encoder and starts
 * the file; OnRenderImage then hands each due frame's texture to Java until StopCapturing.
 * ControllerInterfaceAR sets the size through Vertical and Horizontal and reads isRunning,
 * filePath and getCurrentTime.
 */
using UnityEngine;
using System;
using Newtonsoft.Json.Linq;
using System.IO;

[RequireComponent(typeof(Camera))]
public class RecordVideo :MonoBehaviour {

	// Canvas
	public GameObject CanvasV;
	public GameObject CanvasH;
	public ControllerInterfaceAR CI;
	//Tiempo inicial para grabar.
	float initialTime;

	//Checar sí está grabando
	public static bool isRunning;

	//Flags share
	bool share = false;

	//Video Options
	public int videoWidth = 720;
	/// <summary>
	/// These defaults match Vertical. All four values go to initCapturing on each StartCapturing,
	/// so changing them affects only the next recording.
	/// </summary>
	public int videoHeight = 1280;
	public int videoFrameRate = 25;
	public int videoBitRate = 25000;

	//File name
	public string fileName = "game_capturing-";

	//Check activate Record.
	bool activateRecord = false;

	//Direccion en la cual guardaremos el video.
	string videoDir;

	//Direccion del video para compartir.
	public static string filePath;

	//Capturing state object
	IntPtr capturingObject = IntPtr.Zero;

	//Cached IDs of Java methods
	static IntPtr constructorMethodID = IntPtr.Zero;
	/// <summary>
	/// Method IDs are static and filled once in Start. JNI method IDs stay valid while their class
	/// is loaded, so nothing releases them.
	/// </summary>
	static IntPtr initCapturingMethodID = IntPtr.Zero;
	static IntPtr startCapturingMethodID = IntPtr.Zero;
	static IntPtr captureFrameMethodID = IntPtr.Zero;
	static IntPtr stopCapturingMethodID = IntPtr.Zero;
	static IntPtr getDirectoryDCIMMethodID = IntPtr.Zero;

	//Native capturing interface
	AndroidJavaObject playerActivityContext = null;


	//Tiempo entre frames.
	float startTime;
	/// <summary>
	/// Seconds after startTime at which the next frame is due; it advances by 1/videoFrameRate for
	/// each frame sent.
	/// </summary>
	float nextCaptureTime;

	/// <summary>
	/// Only stores the size; it takes effect at the next StartCapturing.
	/// </summary>
	public void Vertical()
	{
		//Video Options
		videoWidth = 720;
		videoHeight = 1280;
	}

	public void Horizontal()
	{
		//Video Options
		videoWidth = 1280;
		videoHeight = 720;
	}

	void Start()
	{
		// In the editor the block below is skipped, so capturingObject stays zero and the
		// recording calls do nothing.
		isRunning = false;
		if (!Application.isEditor) {
			//Getting Android activity context.
			using (AndroidJavaClass playerClass = new AndroidJavaClass ("com.unity3d.player.UnityPlayer")) {
				// The current Unity activity serves as the Context argument that the constructor
				// signature (Context, int, int) expects.
				playerActivityContext = playerClass.GetStatic<AndroidJavaObject> ("currentActivity");	
			}

			//Get plugin methods from Capturing java class.
			IntPtr capturingClass = AndroidJNI.FindClass ("com/intel/inde/mp/samples/unity/Capturing");

			// Each lookup uses a JNI signature; for example, (IIII)V takes four ints and returns
			// void. A missing method logs an error and ends Start with capturingObject still zero.
			constructorMethodID = AndroidJNI.GetMethodID (capturingClass, "<init>", "(Landroid/content/Context;II)V");
			if (constructorMethodID == IntPtr.Zero) {
				Debug.LogError ("Can't find Capturing constructor.");
				return;
			}
			initCapturingMethodID = AndroidJNI.GetMethodID (capturingClass, "initCapturing", "(IIII)V");
			if (initCapturingMethodID == IntPtr.Zero) {
				Debug.LogError ("Can't find initCapturing() method.");
				return;
			}
			startCapturingMethodID = AndroidJNI.GetMethodID (capturingClass, "startCapturing", "(Ljava/lang/String;)V");
			if (startCapturingMethodID == IntPtr.Zero) {
				Debug.LogError ("Can't find startCapturing() method.");
				return;
			}
			captureFrameMethodID = AndroidJNI.GetMethodID (capturingClass, "captureFrame", "(I)V");
			if (captureFrameMethodID == IntPtr.Zero) {
				Debug.LogError ("Can't find captureFrame() method.");
				return;
			}
			stopCapturingMethodID = AndroidJNI.GetMethodID (capturingClass, "stopCapturing", "()V");	
			if (stopCapturingMethodID == IntPtr.Zero) {
				Debug.LogError ("Can't find stopCapturingMethodID() method.");
				return;
			}
			getDirectoryDCIMMethodID = AndroidJNI.GetStaticMethodID (capturingClass, "getDirectoryDCIM", "()Ljava/lang/String;");
			// Local dir to DCIM.
			jvalue[] jniArgs2= new jvalue[0];
			// StartCapturing prefixes this returned path directly to the subfolder name, adding no
			// separator.
			videoDir=AndroidJNI.CallStaticStringMethod (capturingClass, getDirectoryDCIMMethodID, jniArgs2);

			//Creating capturing state object.
			jvalue[] jniArgs = AndroidJNIHelper.CreateJNIArgArray (new object[] { playerActivityContext, Screen.width, Screen.height });
			// The Java object is built with the current screen size, not with videoWidth and
			// videoHeight.
			IntPtr capturingObjectLocal = AndroidJNI.NewObject (capturingClass, constructorMethodID, jniArgs);
			if (capturingObjectLocal.Equals (IntPtr.Zero)) {
				Debug.LogError ("--- Can't create Capturing object.");
				Debug.LogError ("--- Can't create Capturing object.");
				Debug.LogError ("--- Can't create Capturing object.");
				Debug.LogError ("--- Can't create Capturing object.");
				Debug.LogError ("--- Can't create Capturing object.");
				return;
			}
			// A global reference keeps the Java object alive across frames, and the local
			// references are released once it exists.
			capturingObject = AndroidJNI.NewGlobalRef (capturingObjectLocal);
			AndroidJNI.DeleteLocalRef (capturingObjectLocal);
			AndroidJNI.DeleteLocalRef (capturingClass);
		}

		isRunning = false;
	}

	//Cuadros por segundo cuando está grabando el video.
	public void OnRenderImage(RenderTexture src, RenderTexture dest)
	{
		// The source image is blitted to dest first, so the screen renders normally whether or not
		// a recording is running.
		Graphics.Blit(src, dest);
		
		if(isRunning)
		{
			// At 25 fps, frames are due at 0.00, 0.04, 0.08 s and so on. At most one frame is sent
			// per render, so when rendering is slower than the target rate, nextCaptureTime falls
			// behind and every render is captured.
			float t = Time.time - startTime;
			
			if(t >= nextCaptureTime)
			{
				// The native texture pointer is converted to an int texture ID, which matches
				// captureFrame's (I)V signature.
				CaptureFrame(src.GetNativeTexturePtr().ToInt32());
				nextCaptureTime += 1.0f / videoFrameRate;
			}
		}
	}

	public void StartCapturing()
	{
		Debug.Log ("Start Record"+Time.fixedDeltaTime);

		// initialTime is set before the capturingObject check, so getCurrentTime counts from this
		// call even when capture cannot start.
		initialTime = Time.time;

		//Verificacion si esta creado la variable en donde se guarda la instancia de Java.
		if (capturingObject == IntPtr.Zero)
		{
			Debug.Log ("Fail");
			return;
		}
		//Tiempo que dura el videoEnUtilizacion.
		Time.fixedDeltaTime = 1.0f;

		//Init CAPTURING** 
		jvalue[] jniArgs = new jvalue[4];
		// The initCapturing arguments are width, height, frame rate and bit rate in that order; in
		// portrait they are 720, 1280, 25, 25000.
		jniArgs[0].i = videoWidth;
		jniArgs[1].i = videoHeight;
		jniArgs[2].i = videoFrameRate;
		jniArgs[3].i = videoBitRate;
        AndroidJNI.CallVoidMethod(capturingObject, initCapturingMethodID, jniArgs);

		//Timestamp against file overwrite
		DateTime t = DateTime.Now;
		// The name is fileName followed by day, month, two-digit year, 12-hour time and
		// milliseconds, then .mp4.
		string fname = fileName + t.ToString("ddMMyy-hhmmss.fff") + ".mp4";


		//StartCapturing** 
		jvalue[] jniArgs2 = new jvalue[1];
		filePath = videoDir + "Norvale/" + fname;
		// The Java string is a local reference and is deleted right after the call.
		jniArgs2[0].l = AndroidJNI.NewStringUTF (filePath);
		Debug.Log(filePath);
		AndroidJNI.CallVoidMethod(capturingObject, startCapturingMethodID, jniArgs2);
		AndroidJNI.DeleteLocalRef(jniArgs2[0].l);

		startTime = Time.time;
		// With nextCaptureTime at 0, the first render after starting is captured at once.
		nextCaptureTime = 0.0f;

		isRunning = true;
		Debug.Log ("Start Record2"+Time.fixedDeltaTime);

	}

	//Funcion para capturar lo que pasa en la imagen.
	void CaptureFrame(int textureID)
	{
		if(capturingObject == IntPtr.Zero)
			return;

		jvalue[] jniArgs = new jvalue[1];
		jniArgs[0].i = textureID;
        AndroidJNI.CallVoidMethod(capturingObject, captureFrameMethodID, jniArgs);
	}

	public void StopCapturing()
	{
		Debug.Log ("Stop Record:" + Time.fixedDeltaTime);

		// isRunning is cleared first, so OnRenderImage stops sending frames before the Java side
		// stops.
		isRunning = false;

		if(capturingObject == IntPtr.Zero)
			return;


		jvalue[] jniArgs = new jvalue[0];
        AndroidJNI.CallVoidMethod(capturingObject, stopCapturingMethodID, jniArgs);

		ScreenshotManager.Save2 (filePath);

		Debug.Log ("Stop Record2:" + Time.fixedDeltaTime);

		// Restores the 0.02 s physics step that StartCapturing raised to 1 s for the recording.
		Time.fixedDeltaTime = 0.02f;
	}

	//Obtenemos el tiempo transcurrido de la grabacion.
	public float getCurrentTime()
	{
		// Seconds since the last StartCapturing call; ControllerInterfaceAR uses it for the
		// on-screen timer.
		return Time.time - initialTime;
	}
}
