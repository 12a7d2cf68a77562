using UnityEngine;


namespace Vuforia
{
    /// <summary>
    /// A custom handler that implements the ICloudRecoEventHandler interface
    /// </summary>
    public class CloudRecoBehaviour : CloudRecoAbstractBehaviour 
    {
    }
}
