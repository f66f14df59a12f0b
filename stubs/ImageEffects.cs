// Stand-in for the image-effect packages UnityStandardAssets.ImageEffects (Bloom, ColorCorrectionCurves) and Kino
// (AnalogGlitch) (packages absent): camera behaviours that only hold their settings and their enabled state.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    public class PostEffectsBase : MonoBehaviour { }
    public class Bloom : PostEffectsBase
    {
        public float bloomIntensity = 0.5f;
        public float bloomThreshold = 0.5f;
        public float sepBlurSpread = 2.5f;
    }
    public class ColorCorrectionCurves : PostEffectsBase
    {
        public float saturation = 1f;
    }
}

namespace Kino
{
    public class AnalogGlitch : MonoBehaviour
    {
        public float scanLineJitter { get; set; }
        public float verticalJump { get; set; }
        public float horizontalShake { get; set; }
        public float colorDrift { get; set; }
    }
}
