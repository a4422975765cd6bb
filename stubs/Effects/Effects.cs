// Stand-in for the 2DxFX sprite shaders, the Standard Assets Bloom image effect and the CRT camera effect: components that keep the values set on them and draw nothing.
using UnityEngine;

public class _2dxFX_Color : MonoBehaviour { }

public class _2dxFX_ColorRGB : MonoBehaviour
{
    public float _ColorR = 1f, _ColorG = 1f, _ColorB = 1f;
}

public class _2dxFX_Additive : MonoBehaviour
{
    public float _Alpha = 1f;
}

public class _2dxFX_PlasmaRainbow : MonoBehaviour { }

public class CRTEffect : MonoBehaviour
{
    public Camera[] otherCameras;
}

namespace UnityStandardAssets.ImageEffects
{
    public class PostEffectsBase : MonoBehaviour { }

    public class Bloom : PostEffectsBase { }
}
