/*
 * Forwards an environment number to every changeMaterials in CMF, so all of them switch to the
 * same material set.
 */
using UnityEngine;

public class controllerAmbientes : MonoBehaviour
{
    public changeMaterials[] CMF;
	
	void Start ()
    {
       
	}
	
	void Update ()
    {

	}
    public void changeAmbient(int n)
    {
        foreach (changeMaterials CM in CMF)
        {
            CM.changeMaterialsGameObject(n);
        }
    }
}
