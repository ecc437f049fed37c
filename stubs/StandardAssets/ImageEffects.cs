// Stand-in of Unity Standard Assets' image effects: components that are only switched on and off; nothing is drawn.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    public class BloomOptimized : MonoBehaviour { }
    public class BlurOptimized : MonoBehaviour { }
}
