using UnityEngine;


namespace Vuforia
{
    /// <summary>
    /// This class allows you to set the height, bottom diameter and top diameter
    /// </summary>
    public class CylinderTargetBehaviour : CylinderTargetAbstractBehaviour 
    {
    }
} // namespace Vuforia
