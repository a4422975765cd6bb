/*
 * Drives a full-overlay UI Image as a curtain. It can fade the Image in to cover the screen and
 * back out, flash a colour, or run short bursts of randomly tinted colour steps. Each effect
 * enables the Image first. Every effect except FadeOut disables the Image again when its tween
 * ends.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class CurtainRender : MonoBehaviour
{ 
    private Image _fabric;

    void Awake()
    {
        _fabric = GetComponent<Image>();
    }

    public void HideFabric()
    {
        _fabric.enabled = false;
    }

	public void FadeOut(float duration, float alpha, Color toColour)
	{
        // The colour is passed through RGBToUnity with 0 before the Image is enabled. The tween
        // then raises alpha to 1 over the duration and leaves the curtain covering the screen and
        // enabled.
        _fabric.color = toColour.RGBToUnity(0);
        _fabric.enabled = true;
        _fabric.DOFade(1f, duration);
	}

    public void FadeIn(float duration)
    {
        // Disabling happens only in OnComplete, so the Image stays shown until alpha reaches 0.
        _fabric.DOFade(0, duration).OnComplete(() => _fabric.enabled = false);
    }

    public void Flash(Color colour, float alpha)
    {
        _fabric.color = new Color(colour.r, colour.g, colour.b, alpha);
        _fabric.enabled = true;

        // The whole flash lasts 0.25 s: a 0.125 s hold at the given alpha, then a 0.125 s fade to
        // 0.
        Sequence flashSequence = DOTween.Sequence();
        flashSequence.AppendInterval(0.125f);
        flashSequence.Append(_fabric.DOFade(0, 0.125f));
        flashSequence.AppendCallback(() =>
        {
            // After the fade has taken alpha to 0, this resets the Image to black at the requested
            // alpha before hiding it.
            _fabric.color = new Color(0, 0, 0, alpha);
            _fabric.enabled = false;
            return;
        });
    }

    public void AnimateBlue(int numberOfCycles = 10)
    {
        _fabric.enabled = true;
        Sequence s = DOTween.Sequence();
        // Ten steps, each a 0.017 s pause plus a 0.017 s colour tween, run for about 0.34 s before
        // the callback hides the Image. Integer Random.Range picks the blue value from 0 to 255.
        for (int i = 0; i < 10; i++)
        {
            const float cycleDuration = 0.017f;
            s.AppendInterval(cycleDuration)
             .Append(_fabric.DOColor(ColourHelper.RGBToUnity(0, 0, Random.Range(0, 256), 150), cycleDuration));
        }

        s.AppendCallback(() => { _fabric.enabled = false; });
        s.Play();       
    }

    public void AnimateRed(int numberOfCycles = 10)
    {
        _fabric.enabled = true;
        Sequence s = DOTween.Sequence();
        for (int i = 0; i < 10; i++)
        {
            const float cycleDuration = 0.017f;
            s.AppendInterval(cycleDuration)
             .Append(_fabric.DOColor(ColourHelper.RGBToUnity(Random.Range(0, 256), 0, 0, 150), cycleDuration));
        }

        s.AppendCallback(() => { _fabric.enabled = false; });
        s.Play();       
    }

    public void AnimateGreen(int numberOfCycles = 10)
    {
        _fabric.enabled = true;
        Sequence s = DOTween.Sequence();
        for (int i = 0; i < 10; i++)
        {            
            const float cycleDuration = 0.017f ;
            s.AppendInterval(cycleDuration)
             .Append(_fabric.DOColor(ColourHelper.RGBToUnity(0, Random.Range(0, 256), 0, 150), cycleDuration));
        }

        s.AppendCallback(() => { _fabric.enabled = false; });
        s.Play();        
    }

    public void AnimateRandomColour(int numberOfCycles = 10)
    {
        _fabric.enabled = true;
        Sequence s = DOTween.Sequence();
        // Ten steps of a 0.025 s pause plus a 0.025 s tween run for 0.5 s. Red and blue are each
        // picked from 0 to 255, while green stays 0.
        for (int i = 0; i < 10; i++)
        {
            const float cycleDuration = 0.025f;
            s.AppendInterval(cycleDuration)
             .Append(_fabric.DOColor(
                    ColourHelper.RGBToUnity(Random.Range(0, 256), 0, Random.Range(0, 256), 200),
                                                                                                cycleDuration));
        }

        s.AppendCallback(() => { _fabric.enabled = false; });
        s.Play();
    }
}
