// Stand-in for the Vuforia AR plug-in: the device camera keeps the state it is set to; the behaviours are empty.
using UnityEngine;

namespace Vuforia
{
    public class CameraDevice
    {
        public enum CameraDirection { CAMERA_DEFAULT, CAMERA_BACK, CAMERA_FRONT }
        public enum FocusMode { FOCUS_MODE_NORMAL, FOCUS_MODE_TRIGGERAUTO, FOCUS_MODE_CONTINUOUSAUTO, FOCUS_MODE_INFINITY, FOCUS_MODE_MACRO }

        public static CameraDevice Instance = new CameraDevice();
        public CameraDirection Direction = CameraDirection.CAMERA_BACK;
        public bool Running = true, Flash;
        public FocusMode Focus;
        public int FocusCalls;

        /// <summary>
        /// Each call here succeeds and returns true, whereas Vuforia's can return false when the
        /// device fails.
        /// </summary>
        public bool Init(CameraDirection direction) { Direction = direction; return true; }
        public bool Start() { Running = true; return true; }
        public bool Stop() { Running = false; return true; }
        public bool SetFlashTorchMode(bool on) { Flash = on; return true; }
        public bool SetFocusMode(FocusMode mode) { Focus = mode; FocusCalls++; return true; }
    }

    public class BackgroundPlaneAbstractBehaviour : MonoBehaviour { }
    public class CloudRecoAbstractBehaviour : MonoBehaviour { }
    public class CylinderTargetAbstractBehaviour : MonoBehaviour { }
}
