/*
 * Downloads, caches and shows a numbered set of panoramic skybox photos for one showroom, and
 * drives their loading indicators, arrows and progress text. DescargarShowRoom saves each photo's
 * bundle under the app's persistent data folder, and deleteShowRoom removes those files.
 * DescargarStreammingVer2 fills bundleWWW from those files or from the network. VerShowRoom waits
 * on those requests, then turns the bundle for photo i into the scene skybox. siguienteFoto,
 * anteriorFoto and Update move the field i, which also selects the photo to show. Every one of
 * these paths shares bundleWWW, bundleResources and the static verSiguiente, which gates forward
 * navigation.
 */
using UnityEngine;
using System.Collections;
using Vuforia;
using UnityEngine.UI;
using System;


public class controllerShowRoom : MonoBehaviour {

	private string BundleURL;
	public string AssetName;
	/// <summary>
	/// Stores the download location of the showroom's bundles; each photo n is fetched from this
	/// prefix plus n.
	/// </summary>
	public int accionRealizada;
	public int version;
	public int skyboxNumber;

	public Material skyboxInicial;

	public Material skyboxNegro;
	/// <summary>
	/// Selects the showroom; it must be 1 to 5 because tamanoTotal is read at numShowRoom - 1.
	/// </summary>
	public int numShowRoom;

	/// <summary>
	/// Index of the photo being shown; -1 means no photo is shown, either before the first one or
	/// while the red plane is up.
	/// </summary>
	public int i = -1;

	private float tamano =0;

	private AssetBundleRequest request;

	private string pathToDownload;
	private string fileName;

	private AssetBundle bundleResource;
	private AssetBundle[] bundleResources;
	/// <summary>
	/// Request per photo index, shared by the download, streaming and viewing coroutines; an entry
	/// that is not null marks that photo as already requested.
	/// </summary>
	private WWW[] bundleWWW;

	/// <summary>
	/// Static, so it is shared by every instance; siguienteFoto does nothing until VerShowRoom has
	/// confirmed that the next photo is ready.
	/// </summary>
	private static bool verSiguiente = false;


	public GameObject interfaceController;
	public GameObject panelDescargando;

	public GameObject textoCargando;
	public Text textoMB;
	public GameObject textoFinalizar;


	public GameObject canvasVertical;
	public GameObject canvasHorizontal;
	public GameObject canvasCardboard;

	public GameObject panelConfirmacionShowRoom;

	public GameObject Descargar;
	public GameObject Borrar;
	public GameObject Cancelar;
	/// <summary>
	/// Polled by the download loop between one-second waits, so cancelling takes effect at the next
	/// check rather than immediately.
	/// </summary>
	public bool Cancelado = false;

	private bool Conexion = false;

	/// <summary>
	/// Counts consecutive one-second checks in which the download progress has not changed.
	/// </summary>
	private int progressBarAvanza;
	private float progressBarAux;

	public bool firstTime = true;

	public GameObject PlanoRojoCardboard;

	public Camera camaraPrincipal;
	public Camera camaraLeft;
	public Camera camaraRight;

	public GameObject Gif1;
	public GameObject Gif2;
	public GameObject Gif3;

	public GameObject WarningV;
	public GameObject WarningH;
	public GameObject WarningC;

	public GameObject FlechaIzquierda;
	public GameObject FlechaIzquierda2;
	public GameObject FlechaDerecha;
	public GameObject FlechaDerecha2;

	public MainController mC;

	/// <summary>
	/// Expected total size in MB of each showroom, shown as the denominator of the progress text;
	/// for example, numShowRoom 2 shows "/ 17.20 MB".
	/// </summary>
	private float[] tamanoTotal=new float[]{21.2f,17.2f,19.3f,16.5f,15.6f};

	void Awake () {
		BundleURL = "http://downloads.example/www/ShowroomApp/Android/showroom" + numShowRoom + "/";
		Cancelado = false;
		i = -1;
		firstTime = true;
		tamano = 0;
		// The arrays are sized here, once, from the skyboxNumber set in the Inspector, so valid
		// photo indices are 0 to skyboxNumber - 1.
		bundleResources = new AssetBundle[skyboxNumber];
		bundleWWW = new WWW[skyboxNumber];

	}

	// Use this for initialization
	void Start () {

	}
		
	public void cancelar(){
		Cancelado = true;
	}

	public IEnumerator DescargarShowRoom () {

		panelDescargando.SetActive (true);
		textoCargando.SetActive (true);
		textoCargando.GetComponentInChildren<Text>().text = "0/" + skyboxNumber;
		textoMB.text = "0 MB"+ " / " +tamanoTotal[numShowRoom -1].ToString("0.00") + " MB";

		Cancelado = false;
		Conexion = false;
		tamano = 0;

		// This loop variable is local and hides the field i, so downloading never moves the photo
		// being viewed.
		for (int i = 0; i < skyboxNumber; i++) {

			if (!Cancelado && !Conexion) {
				pathToDownload = Application.persistentDataPath + "/showroom";
				// File.Exists is false for a directory, so CreateDirectory runs on every pass; it
				// does nothing when the folder already exists.
				if (!System.IO.File.Exists (pathToDownload)) {
					System.IO.Directory.CreateDirectory (pathToDownload);
				}

				pathToDownload = pathToDownload + "/" + numShowRoom;
				fileName = pathToDownload + "/" + i;

				if (!System.IO.File.Exists (pathToDownload)) {
					System.IO.Directory.CreateDirectory (pathToDownload);
				}

				// A photo already saved to disk is not downloaded again; only its size is added to
				// the total.
				if (!System.IO.File.Exists (fileName)) {

					WWW wwwBundle = new WWW (BundleURL + i);

					progressBarAvanza = 0;
					// Every second, progress is compared with the previous reading. For example,
					// readings of 0.3, 0.3, 0.3, 0.3 and 0.3 push the counter to 1, 2, 3 and 4,
					// which sets Conexion and ends this download and all later ones.
					while (wwwBundle.progress != 1 && !Cancelado && !Conexion) {
						if (progressBarAux == wwwBundle.progress) {
							progressBarAvanza++;	
							Debug.Log (progressBarAvanza);
						} else {
							progressBarAvanza = 0;
						}

						if (progressBarAvanza >= 4) {
							Conexion = true;
						}

						progressBarAux = wwwBundle.progress;
							
						yield return new  WaitForSeconds(1);
					}
					if (wwwBundle.error != null || Conexion) {
						Conexion = true;
						Debug.Log ("Se perdio la conexion");
					} else if(!Cancelado) {

						// Keeps the first finished request as the photo's cached WWW, so the
						// viewer can take its bundle without reading the file again.
						if(bundleWWW[i] == null)
							bundleWWW[i] = wwwBundle;

						System.IO.File.WriteAllBytes (fileName, wwwBundle.bytes);
                        System.IO.FileInfo fileInfo = new System.IO.FileInfo(fileName);
                        // Bytes accumulate as a float; dividing by 1,000,000 turns 3,500,000 bytes
                        // into the text "3.50MB".
                        tamano = tamano + fileInfo.Length;
                        textoCargando.GetComponentInChildren<Text>().text = (i + 1) + "/" + skyboxNumber;
						textoMB.text = (tamano / 1000000).ToString("0.00") + "MB" + " / " + tamanoTotal[numShowRoom - 1].ToString("0.00") + "MB";
					}
					// A request that was not stored in bundleWWW, such as a failed or cancelled
					// one, is released here.
					if (bundleWWW[i] != wwwBundle)
						wwwBundle.Dispose ();
				} else {
                    System.IO.FileInfo fileInfo = new System.IO.FileInfo(fileName);
                    tamano = tamano + fileInfo.Length;
                    textoCargando.GetComponentInChildren<Text>().text = (i + 1) + "/" + skyboxNumber;
					textoMB.text = (tamano / 1000000).ToString("0.00") + "MB" + " / " + tamanoTotal[numShowRoom - 1].ToString("0.00") + "MB";
                }
			}
		}

		textoCargando.GetComponentInChildren<Text>().text = string.Empty;
		textoMB.text = string.Empty;

		if (!Cancelado && !Conexion) {
			Cancelar.SetActive (false);
			textoFinalizar.SetActive (true);
			textoFinalizar.GetComponentInChildren<Text> ().text = "DESCARGA COMPLETADA";
			Descargar.SetActive (false);	

			yield return new WaitForSeconds (2);
			Borrar.SetActive (true);	
		} else {
			// StartCoroutine needs an active GameObject, so this object is activated before
			// deleteShowRoom is started.
			this.gameObject.SetActive (true);

			if (Cancelado) {
				// Removes any files already saved, so a cancelled download leaves no partial
				// showroom on disk.
				yield return StartCoroutine (deleteShowRoom ("DESCARGA CANCELADA"));

			} else {
				Cancelar.SetActive (false);
				textoFinalizar.SetActive (true);
				textoFinalizar.GetComponentInChildren<Text>().text = "COMPRUEBA LA CONEXIÓN";

				yield return new WaitForSeconds (2);
			}
			Descargar.SetActive (true);
			Borrar.SetActive (false);	
		}
			

		textoCargando.SetActive (false);
		textoFinalizar.SetActive (false);
		panelDescargando.SetActive (false);

		Cancelar.SetActive (true);
		mC.cambiarPantalla (1);
	}

	public void DescargarStreammingVer(){
		StartCoroutine (DescargarStreammingVer2 ());
	}

	/// <summary>
	/// Makes sure every photo has a request in bundleWWW, using the local file when there is one
	/// and the network otherwise. Indices that are already filled are left as they are.
	/// </summary>
	public IEnumerator DescargarStreammingVer2(){

		pathToDownload = Application.persistentDataPath + "/showroom/"+numShowRoom;

		for (int i = 0; i < skyboxNumber; i++) {
			fileName = pathToDownload + "/" + i;
			if (bundleWWW [i] != null) {
				Debug.Log ("FUUUUUUUUUUUUUUUUUUUU FALLLLLLLLLLLLLAAAAA");
			} else if (System.IO.File.Exists (fileName)) {
				Debug.Log ("FOOOOTOOO 2: " + BundleURL + i);
				bundleWWW [i] = new WWW ("file://" + fileName);
				yield return bundleWWW [i];
			} else {
				Debug.Log ("FOOOOTOOO: " + BundleURL + i);
				bundleWWW [i] = new WWW (BundleURL + i);
				// The counter grows only while progress stays the same. With an error present, the
				// warning appears when the counter reaches 1 and the request restarts at 8.
				// Without an error, a stall of 12 seconds restarts the request and shows the
				// warning on whichever canvas is active.
				while (bundleWWW [i].progress != 1) {
					if (progressBarAux == bundleWWW [i].progress) {
						Debug.Log ("LENTO");
						progressBarAvanza++;
					} else {
						progressBarAvanza = 0;
					}
					if (bundleWWW [i].error != null) {

						Debug.Log ("LENTO 2");

						if (progressBarAvanza == 1) {
							if (canvasVertical.activeSelf) {
								WarningV.SetActive (true);
							}
							if (canvasHorizontal.activeSelf) {
								WarningH.SetActive (true);
							}
							if (canvasCardboard.activeSelf) {
								WarningC.SetActive (true);
							}
						}

						if (progressBarAvanza >= 8) {
							Debug.Log ("LENTO 3");
							progressBarAvanza = 0;
							bundleWWW[i].Dispose();
							bundleWWW [i] = new WWW (BundleURL + i);
						}
					}
					if (progressBarAvanza >= 12) {
						Debug.Log ("LENTO 4");
						progressBarAvanza = 0;
						bundleWWW[i].Dispose();
						bundleWWW [i] = new WWW (BundleURL + i);

						if (canvasVertical.activeSelf) {
							WarningV.SetActive (true);
						}
						if (canvasHorizontal.activeSelf) {
							WarningH.SetActive (true);
						}
						if (canvasCardboard.activeSelf) {
							WarningC.SetActive (true);
						}

					}

					progressBarAux = bundleWWW [i].progress;
					yield return new WaitForSeconds (1);
				}
				if (bundleWWW [i].error != null) {
					Debug.Log ("Conexion inicial");
				}
			}		
		}
	}

	/// <summary>
	/// Started by name, so that siguienteFoto and anteriorFoto can stop it with
	/// StopCoroutine("VerShowRoom").
	/// </summary>
	IEnumerator VerShowRoom () {

		verSiguiente = false;
		FlechaDerecha.SetActive (false);
		FlechaDerecha2.SetActive (false);


		if (i == 0) {
			FlechaIzquierda.SetActive (false);
			FlechaIzquierda2.SetActive (false);
		} else {
			FlechaIzquierda.SetActive (true);
			FlechaIzquierda2.SetActive (true);
		}

		pathToDownload = Application.persistentDataPath + "/showroom/"+numShowRoom;
		fileName = pathToDownload + "/" + i;

		if (i == 0) {
			// Until the bundle loads, photo 0 shows skyboxInicial and every other photo shows the
			// black skybox.
			RenderSettings.skybox = skyboxInicial;
		} else {
			RenderSettings.skybox = skyboxNegro;
		}

		if(bundleWWW[i] == null || bundleWWW[i].error != null || bundleWWW[i].isDone==false){
			Gif1.SetActive(true);
			Gif2.SetActive(true);
			Gif3.SetActive(true);
		}
			

		while (!Caching.ready) {
			yield return null;
		}

		// Polls each second until DescargarStreammingVer2 or DescargarShowRoom has created a
		// request for this photo that has no error; it waits indefinitely if neither one does.
		while (bundleWWW[i] == null || bundleWWW[i].error != null) {
			yield return new WaitForSeconds (1);
		}

		if (!bundleWWW [i].isDone) {
			Debug.Log ("ESPERANDO DESCARGA: " + i); 
			yield return bundleWWW [i];
		}


        Debug.Log((bundleResources[i] == null) + " : " + !(bundleWWW[i] == null) + " : " + (bundleWWW[i].error == null));


        // The bundle is taken from the request only once and cached in bundleResources, so
        // returning to a photo reuses it.
        if (bundleResources [i] == null && bundleWWW [i] != null && bundleWWW [i].error == null) {
			bundleResources [i] = bundleWWW [i].assetBundle;
		} else {
			Debug.Log (bundleWWW [i].error);
		}

		// The material is looked up as AssetName followed by the index; for example, AssetName
		// "foto" with i = 2 loads "foto2".
		if (bundleResources [i] != null && bundleResources [i].Contains (AssetName + i)) {

			Debug.Log ("VAA");
			
			request = bundleResources [i].LoadAssetAsync (AssetName + i, typeof(Material));

			yield return request;

			RenderSettings.skybox = request.asset as Material;

			Gif1.SetActive(false);
			Gif2.SetActive(false);
			Gif3.SetActive(false);
		}


		// The right arrows and verSiguiente are enabled only after the next photo's request
		// finishes without error. On the last photo they are enabled at once, because
		// siguienteFoto handles the step past the end.
		int siguiente = i + 1;
		if (siguiente < skyboxNumber) {

			while (bundleWWW[siguiente] == null || bundleWWW[siguiente].error != null) {
				Debug.Log("MAAAAL");
				yield return new WaitForSeconds (1);
			}
			if (!bundleWWW [siguiente].isDone) {
				Debug.Log ("ESPERANDO DESCARGA siguiente: " + siguiente); 
				yield return bundleWWW [siguiente];
			}

			if (bundleWWW[siguiente].error == null) {
				FlechaDerecha.SetActive (true);
				FlechaDerecha2.SetActive (true);
				verSiguiente = true;
			}

		} else {
			FlechaDerecha.SetActive (true);
			FlechaDerecha2.SetActive (true);
			verSiguiente = true;
		}

	}
		

	/// <summary>
	/// Deletes the saved file of each photo index, shows mensaje for two seconds, then resets the
	/// buttons and hides this object.
	/// </summary>
	public IEnumerator deleteShowRoom(string mensaje){

		textoCargando.GetComponentInChildren<Text>().text = string.Empty;
		textoMB.text = string.Empty;

		panelDescargando.SetActive (true);
		textoCargando.SetActive (true);
		textoFinalizar.SetActive (true);
		Cancelar.SetActive (false);

		for (int i = 0; i < skyboxNumber; i++) {
			string currentPath = Application.persistentDataPath + "/showroom/"+numShowRoom + "/" + i;

			if (System.IO.File.Exists ( currentPath))
				System.IO.File.Delete (currentPath);
		}

		textoFinalizar.GetComponentInChildren<Text> ().text = mensaje;

		yield return new WaitForSeconds (2);

		panelDescargando.SetActive (false);
		textoFinalizar.SetActive (false);
		textoCargando.SetActive (false);
		Borrar.SetActive (false);

		Cancelar.SetActive (true);
		this.gameObject.SetActive (false);

		Descargar.SetActive (true);
	}




	public void exitFotos(){
		StopAllCoroutines ();
		for (int i = 0; i < skyboxNumber; i++) {
			// Only unfinished requests are disposed and cleared, so the next streaming pass
			// fetches them again; finished requests stay cached.
			if (bundleWWW[i] != null &&  !bundleWWW [i].isDone) {
				bundleWWW[i].Dispose ();
				bundleWWW[i] = null;
			}
		}

		this.i =-1;
		// Stops Update from restarting the viewer automatically when this object is enabled again,
		// because Awake does not run a second time.
		firstTime = false;
		GvrViewer.Instance.VRModeEnabled = false;
		this.gameObject.SetActive (false);
	}

	public void siguienteFoto (bool check) {
		Debug.Log ("verSiguiente: " + verSiguiente);
		if (verSiguiente) {

			StopCoroutine ("VerShowRoom");
			Debug.Log ("SIGUIENTE");

			// Leaving the red-plane state (i = -1) switches both eye cameras back to clearing with
			// the skybox.
			if (i == -1) {
				PlanoRojoCardboard.SetActive (false);
				camaraLeft.backgroundColor = new Color (0, 0, 0);
				camaraLeft.clearFlags = CameraClearFlags.Skybox;
				camaraRight.backgroundColor = new Color (0, 0, 0);
				camaraRight.clearFlags = CameraClearFlags.Skybox;
			}

			if (i + 1 < skyboxNumber) {
				i++;

				StartCoroutine ("VerShowRoom");

			} 
			else if (!check){
				i = 0;
				StartCoroutine ("VerShowRoom");
			}
			else {
				Gif3.SetActive(false);
				camaraLeft.backgroundColor = new Color (154f/255, 36f/255, 40f/255);
				camaraLeft.clearFlags = CameraClearFlags.SolidColor;

				camaraRight.backgroundColor = new Color (154f/255, 36f/255, 40f/255);
				camaraRight.clearFlags = CameraClearFlags.SolidColor;

				PlanoRojoCardboard.SetActive (true);
				Debug.Log ("CARDBOARD CHECK");
				i = -1;
			}

		}
	}


	/// <summary>
	/// Does not check verSiguiente; going back from photo 0 wraps to the last one, so with
	/// skyboxNumber 5, i goes from 0 to 4.
	/// </summary>
	public void anteriorFoto () {
		StopCoroutine ("VerShowRoom");
		if (i > 0) {
			i--;
		} else {
			i = skyboxNumber - 1;
		}
		StartCoroutine ("VerShowRoom");
	}


	void Update () {
		// Starts viewing at photo 0 on the first frame after Awake, and only once.
		if(firstTime){
			i=0;

			StartCoroutine("VerShowRoom");
			firstTime=false;
		}
	}
}
