/*
 * Beam effect that starts at its From scale in BeamColour. Animate plays its AudioSource when
 * PlayDefaultSound is set and tweens X and Y scale to the To values with separate durations.
 * AnimateBack tweens the scale back to From.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ExplosionBeamAnimator : ExplosionEffect
{
    private SpriteRenderer _renderer;
    private AudioSource _audioSource;
    
	public float ScaleXFrom;
	public float ScaleYFrom;

	public Color BeamColour = ColourHelper.WhiteColour;

	public float ScaleXTo = 1f;
	public float ScaleYTo = 1f;

	public float ScaleXDuration = 0.25f;
	public float ScaleYDuration = 0.25f;
	
	public bool PlayDefaultSound = true;


    private void Awake()
    {
        _renderer = GetComponent<SpriteRenderer>();
        _audioSource = GetComponent<AudioSource>();
    }

    // Use this for initialization
	void Start () 
	{
        Colourize(BeamColour);
        // A two-argument Vector3 leaves z at 0, and with the default From values of 0 the beam
        // starts at zero size.
        transform.localScale = new Vector3(ScaleXFrom, ScaleYFrom);
    }
    
	public override void Animate()
    {
        if (PlayDefaultSound)
        {
            _audioSource.Play();    
        }
        Colourize(BeamColour);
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
