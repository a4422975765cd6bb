/*
 * Loops the sprite's colour forever through three tweens of 0.15 s each, the first fully opaque
 * and the next two at alpha 190 of 255.
 */
using UnityEngine;
using DG.Tweening;

public class ThrusterGlow : MonoBehaviour
{
    private SpriteRenderer _renderer;

    void Awake()
    {
        _renderer = GetComponent<SpriteRenderer>();
    }

    // Use this for initialization
    void Start()
    {
        var seq = DOTween.Sequence();
        seq.Append(_renderer.DOColor(ColourHelper.RGBToUnity(255, 85, 0, 255), .15f));
        seq.Append(_renderer.DOColor(ColourHelper.RGBToUnity(255, 189, 67, 190), .15f));
        seq.Append(_renderer.DOColor(ColourHelper.RGBToUnity(255, 85, 0, 190), .15f));
        seq.SetLoops(-1);
    }
}
