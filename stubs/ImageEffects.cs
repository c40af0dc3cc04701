// Stand-in for Unity Standard Assets image effects (namespace UnityStandardAssets.ImageEffects):
// BloomOptimized and MotionBlur, with only the fields src/clGameFx.cs sets. It is a plain
// stand-in: the fields are stored and nothing is rendered.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    public class BloomOptimized : MonoBehaviour
    {
        public float threshold;
    }

    public class MotionBlur : MonoBehaviour
    {
        public float blurAmount;
    }
}
