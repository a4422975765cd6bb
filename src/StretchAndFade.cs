/*
 * Stretches the sprite horizontally to a random width, then fades it out and restores full scale
 * and opacity, optionally destroying the object. Run starts the stretch, and the stretch's
 * completion triggers the fade.
 */
using System;
using UnityEngine;
using DG.Tweening;
using DG.Tweening.Plugins.Options;

public class StretchAndFade : MonoBehaviour
{
    public float StretchDuration = 2f;
    public float MinScale = 1f;
    public float MaxScale = 2f;
    public bool AutoRun = true;
    public bool AutoDestroy;

    private SpriteRenderer _renderer;

    void Awake() {
        _renderer = GetComponent<SpriteRenderer>();
    }
    void Start()
    {
        Reset();

        if (AutoRun)
        {
            Run();
        }
    }

    private void Reset() {
        // Restores the scale to exactly 1 rather than to MinScale.
        transform.localScale = new Vector3(1, 1, 1);
        _renderer.SetAlpha(1.0f);
    }

    public void Run() {
        transform.DOScaleX(GetEndScale(), StretchDuration).OnComplete(FadeOut).SetEase(Ease.Linear);
    }

    private void FadeOut() {
        // The fade lasts 0.35 seconds regardless of StretchDuration.
        float fadeSpeed = 0.35f;
        _renderer.DOFade(0, fadeSpeed).OnComplete(() => {
            Reset();
            if (AutoDestroy)
            {
                Destroy(gameObject);
            }
        }).SetEase(Ease.Linear);
    }

    private float GetEndScale() {
        return UnityEngine.Random.Range(MinScale, MaxScale);
    }
}
