/*
 * Circle blast that starts at its From scale in CircleColour. Animate plays the shared
 * "Explosion8" sound and tweens X and Y scale to the To values, and AnimateBack tweens them back
 * to From.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ExplosionCircleBlastAnimator : ExplosionEffect
{
    private SpriteRenderer _renderer;
    private SoundFxPlayer _soundPlayer;
    
    public Color CircleColour = ColourHelper.WhiteColour;
    
    /// <summary>
    /// Both X values default to 0, so unless ScaleXTo is set the circle stays zero-width; ViperBody
    /// sets all four values before calling Animate.
    /// </summary>
    public float ScaleXFrom;
    public float ScaleYFrom = 1f;
	
    public float ScaleXTo;
    public float ScaleYTo = 1f;

    public float ScaleXDuration = 0.25f;
    public float ScaleYDuration = 0.25f;


    private void Awake()
    {
        _renderer = GetComponent<SpriteRenderer>();
        _soundPlayer = AudioUtils.GetSoundFxPlayer();
    }

    // Use this for initialization
    void Start () {
        Colourize(CircleColour);
        transform.localScale = new Vector3(ScaleXFrom, ScaleYFrom);
    }
    
    public override void Animate()
    {
        _soundPlayer.Play("Explosion8", 0f);
        transform.DOScaleX(ScaleXTo, ScaleXDuration);
        transform.DOScaleY(ScaleYTo, ScaleYDuration);
    }
    
    public void AnimateBack()
    {
        transform.DOScaleX(ScaleXFrom, ScaleXDuration);
        transform.DOScaleY(ScaleYFrom, ScaleYDuration);
    }

    public override void Colourize(Color newColour)
    {
        _renderer.color = newColour;
    }
}
