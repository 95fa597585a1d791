// Stand-in for the engine's standard image effects (UnityStandardAssets.ImageEffects): components that
// keep their settings; nothing is rendered.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    public class BlurOptimized : MonoBehaviour
    {
        public float blurSize = 3f;
    }

    public class Vortex : MonoBehaviour
    {
        public float angle = 50f;
    }
}
