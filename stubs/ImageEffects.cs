// Stand-in for the Standard Assets image effects (a renderer's work, not rebuilt): components that hold their settings.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    public class Vortex : MonoBehaviour { }
    public class EdgeDetection : MonoBehaviour { }

    public class Grayscale : MonoBehaviour
    {
        public Texture textureRamp;
        public float rampOffset;
    }
}
