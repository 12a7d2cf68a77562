/*
 * Swaps the materials of this object's Renderer for one of four preset arrays, chosen by number.
 */
using UnityEngine;

public class changeMaterials : MonoBehaviour
{    
    public Material[] ambiente1;
    public Material[] ambiente2;
    public Material[] ambiente3;
    public Material[] ambiente4;
    

	void Start ()
    {

	
	}
	

	void Update ()
    {

	}   
    public void changeMaterialsGameObject(int ambiente)
    {
        // Only 1 to 4 pick a set; any other value leaves the current materials unchanged.
        switch (ambiente)
        {
            case 1:
                changeMaterialsGlobal(ambiente1);
                break;
            case 2:
                changeMaterialsGlobal(ambiente2);
                break;
            case 3:
                changeMaterialsGlobal(ambiente3);
                break;
            case 4:
                changeMaterialsGlobal(ambiente4);
                break;
            default:
                break;
        }
    }
    private void changeMaterialsGlobal(Material[] ambiente)
    {
        // A new array is filled and then assigned as a whole, because Renderer.materials takes
        // effect only on assignment. Its length follows the preset, so e.g. a preset of 3
        // materials gives the renderer 3 slots.
        Material[] nuevos = new Material[ambiente.Length];
        for (int i = 0; i < ambiente.Length; i++)
        {
            nuevos[i] = ambiente[i];
        }
        GetComponent<Renderer>().materials = nuevos;
    }
}
