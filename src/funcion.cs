/*
 * Checks downloaded showroom photos, stored as files named 0 to 12 under
 * persistentDataPath/showroom/<n>. Each showroom's file count must equal a fixed number: 12 for
 * showrooms 1 and 5, 11 for 2 and 4, and 13 for 3.
 */
using UnityEngine;
using System.IO;

public class funcion : MonoBehaviour {
	// Use this for initialization
	void Start () {
		

	}
	 
	// Update is called once per frame
	void Update () {
		
	}



	/// <summary>
	/// Deletes whichever of files 0 to numFotos-1 exist and skips the missing ones.
	/// </summary>
	private void deleteFiles(int numFotos, int numShowRoom){
		for (int i = 0; i < numFotos; i++) {
			string url = Application.persistentDataPath + "/showroom/" + numShowRoom + "/" + i;
			if (File.Exists (url)) {
				File.Delete (url);
			}
		}
	
	}
	/// <summary>
	/// Passes only on an exact count match, so 12 files in showroom 2 return false. Any showroom
	/// number outside 1 to 5 also returns false.
	/// </summary>
	public bool comprobarFotosDescargadas(int numShowRoom){
		int valor = 0;
		for (int i = 0; i < 13; i++) {
			string url = Application.persistentDataPath + "/showroom/" + numShowRoom + "/" + i;

			if (File.Exists (url)) {
				valor = valor + 1;
			}
		}


		if (valor == 11  ) {
			if (numShowRoom == 2 || numShowRoom == 4) {
				return true;
			} 
		}

		if (valor != 11 ) {
			if (numShowRoom == 2 || numShowRoom == 4) {
				return false;
			} 
		}


		if (valor == 13  && numShowRoom == 3) {
			return true;
		}

		if (valor != 13  && numShowRoom == 3) {
			return false;
		}

		if (valor == 12  ) {
			if (numShowRoom == 1 || numShowRoom == 5) {
				return true;
			}  
		}

		if (valor != 12) {
			if (numShowRoom == 1 || numShowRoom == 5) {
				return false;
			}  
		}

		return  false;
	}





	/// <summary>
	/// Leaves each of showrooms 1 to 5 untouched when its count matches; otherwise deletes that
	/// showroom's expected range of files.
	/// </summary>
	public void checkDownloadFiles(){
		int valor;


		for(int i = 1; i < 6; i++){
			valor = 0;
			for (int j = 0; j < 13; j++) {
				string url = Application.persistentDataPath + "/showroom/"+i+"/" + j;
		
					if (File.Exists (url)) {
						valor = valor + 1;
					}
			}
			if (valor == 11  ) {
				if (i == 2 || i == 4) {
					continue;
				} 
			}

			if (valor != 11 ) {
				if (i == 2 || i == 4) {
					deleteFiles (11, i);
				} 
			}


			if (valor == 13  && i == 3) {
				continue;
			}

			if (valor != 13  && i == 3) {
				deleteFiles(13, i);
			}


			if (valor == 12  ) {
				if (i == 1 || i == 5) {
					continue;
				}  
			}

			if (valor != 12) {
				if (i == 1 || i == 5) {
					deleteFiles (12, i);
				}  
			}

		}

	}
}
