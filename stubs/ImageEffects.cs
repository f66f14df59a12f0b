// Stand-in for the image-effect packages UnityStandardAssets.ImageEffects (Bloom, ColorCorrectionCurves) and Kino
// (AnalogGlitch) (packages absent): camera behaviours that only hold their enabled state.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    public class PostEffectsBase : MonoBehaviour { }
    public class Bloom : PostEffectsBase { }
    public class ColorCorrectionCurves : PostEffectsBase { }
}

namespace Kino
{
    public class AnalogGlitch : MonoBehaviour { }
}
