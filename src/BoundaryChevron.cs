/*
 * Keeps a chevron sprite hidden until Animate plays a 2.5-second pulse: fade in over 0.5 s, hold
 * for 1 s, then fade out over 1 s.
 */
using DG.Tweening;
using UnityEngine;

public class BoundaryChevron : MonoBehaviour
{
    private SpriteRenderer _renderer;
    private Sequence _fader;

    void Awake()
    {
        _renderer = GetComponent<SpriteRenderer>();
    }

    void Start()
    {
        _renderer.color = _renderer.color.RGBToUnity(0);
    }

    public void Animate()
    {
        if (_renderer == null)
        {
            return;
        }

        // Killing the previous sequence lets a repeated call restart the pulse, so two fades never
        // run on the same renderer.
        if (_fader != null)
        {
            _fader.Kill();
        }

        _fader = DOTween.Sequence();
        _fader.Append(_renderer.DOFade(1f, 0.5f));
        _fader.AppendInterval(1);
        _fader.Append(_renderer.DOFade(0, 1));
    }
}
