/*
 * An additive glow that starts hidden and transparent; AnimateGlow activates it and fades its
 * alpha to 1 over the given duration.
 */
using UnityEngine;
using DG.Tweening;

public class WarpOutHotGlow : MonoBehaviour
{
    private _2dxFX_Additive _glowFx;
    private bool _glowRequested;

    void Awake()
    {
        _glowFx = GetComponent<_2dxFX_Additive>();
    }

    // Use this for initialization
    void Start()
    {
        // If AnimateGlow ran before Start, skipping this reset keeps the requested fade from being
        // hidden again.
        if (_glowRequested)
        {
            return;
        }
        _glowFx._Alpha = 0.0f;
        gameObject.SetActive(false);
    }

    public void AnimateGlow(float duration)
    {
        _glowRequested = true;
        gameObject.SetActive(true);

        DOTween.To(() => 
        {
            return _glowFx._Alpha; 
        }, 
        (float a) => 
        {
            _glowFx._Alpha = a;
        }, 
        1.0f, 
        duration);
    }
}
