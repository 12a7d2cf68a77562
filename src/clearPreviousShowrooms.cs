/*
 * Deletes cached showroom files whose creation time is not after a fixed cutoff date.
 */
using UnityEngine;
using System.IO;

public class clearPreviousShowrooms : MonoBehaviour {

    public int[] skyboxNumber;
    void Awake () {

        System.DateTime lastDayDay = new System.DateTime(2017, 11, 21);

        // Exactly five showrooms are scanned, so skyboxNumber needs at least five entries or
        // indexing throws.
        for (int i = 0; i < 5; i++)
        {
            for (int skyObx = 0; skyObx < skyboxNumber[i]; skyObx++)
            {
                // e.g. i = 0 and skyObx = 2 gives persistentDataPath/showroom/1/2.
                string path = Application.persistentDataPath + "/showroom/" + (i + 1) + "/" + skyObx;
                if (File.Exists(path))
                {
                    System.DateTime im = System.IO.File.GetCreationTime(path);
                    // Only files created after the cutoff are kept; a file created exactly at the
                    // cutoff is deleted.
                    if (im.CompareTo(lastDayDay) > 0)
                    {
                        Debug.Log("NADA" + im);
                    }
                    else
                    {
                        File.Delete(path);
                        Debug.Log("BORRAR" + im);
                    }
                }
            }
        }
    }
    void Update () {
	
	}
}
