using UnityEngine;
using System.Security;


namespace Vuforia
{
    /// <summary>
    /// This MonoBehaviour implements the Content Placement Background Plane
    /// This GameObject is useful for inspecting and configuring the way in which the augmentations
    /// are rendered to the background.
    ///
    /// For more information, please visit http://developer.qualcomm.com/dev/augmented-reality/unity-surfaces
    /// </summary>
    public class BackgroundPlaneBehaviour : BackgroundPlaneAbstractBehaviour 
    {
    }
}
