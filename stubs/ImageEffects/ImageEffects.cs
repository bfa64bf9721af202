// Stand-in for Unity's Standard Assets image effects (UnityStandardAssets.ImageEffects): plain components, nothing drawn.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    public class Blur : MonoBehaviour
    {
    }

    public class Grayscale : MonoBehaviour
    {
    }

    public class SepiaTone : MonoBehaviour
    {
    }

    public class Bloom : MonoBehaviour
    {
    }

    public class SunShafts : MonoBehaviour
    {
    }

    public class VignetteAndChromaticAberration : MonoBehaviour
    {
    }
}
