// Stand-in for the Google VR (Cardboard) plug-in: the VR mode flag and the head's look state.
using UnityEngine;

public class GvrViewer
{
    public static GvrViewer Instance = new GvrViewer();
    public bool VRModeEnabled;
}

public class GvrHead : MonoBehaviour
{
    public bool trackRotation;
    public static Vector3 acum;
    public void resetOrientation() => acum = Vector3.zero;
    public void resetAll() => acum = Vector3.zero;
}
