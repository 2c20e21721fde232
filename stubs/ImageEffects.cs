// Stand-in for the engine's standard image effects: a behaviour that keeps the blur that
// EyeController sets; no effect is drawn (the example's view line tells it).
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    public class BlurOptimized : MonoBehaviour
    {
        public float blurSize;
    }
}
