// Stand-in for the ProCamera2D plug-in (a camera, not rebuilt): keeps the camera's targets; transitions log.
using System.Collections.Generic;
using UnityEngine;

namespace Com.LuisPedroFonseca.ProCamera2D
{
    public class ProCamera2D : MonoBehaviour
    {
        public static ProCamera2D Instance;
        public List<Transform> CameraTargets = new List<Transform> ();

        void Awake () { Instance = this; }

        public void AddCameraTarget (Transform targetTransform) { CameraTargets.Add (targetTransform); }
        public void RemoveCameraTarget (Transform targetTransform) { CameraTargets.Remove (targetTransform); }
    }

    public class ProCamera2DTransitionsFX : MonoBehaviour
    {
        public static ProCamera2DTransitionsFX Instance;

        void Awake () { Instance = this; }

        public void TransitionEnter () { Debug.Log ("Transition enter"); }
        public void TransitionExit () { Debug.Log ("Transition exit"); }
    }
}
