/*
 * Draws the multiplier HUD: bar sprites filled up to the current multiplier level, a label sprite
 * chosen by that level, and a gauge whose width shrinks as the multiplier drains. Awake finds
 * direct children by exact name and Start records the label's resting position, so both must run
 * before DrawMultiplier or DrawGauge. Each draw reads the player's current Multiplier.
 * MaxMultiplierAnimateStart and MaxMultiplierAnimateStop switch a looping pulse and colour cycle
 * on the label.
 */
using System.Collections.Generic;

using UnityEngine;
using DG.Tweening;

public class ScoreMultiplier : MonoBehaviour
{
    public Sprite BarFull;
    public Sprite BarEmpty;
    public float GaugeMaxWidth = 44f;
    public List<Sprite> Multipliers;

    private Shake _labelshake;

    private SpriteRenderer _label;
    private SpriteRenderer _gauge;
    private Sequence _maxMultiplierAnimSequence;
    private Vector3 _originalScale;
    private ColourCycle _colourCycle;
    private int _lastMultiplierLevel;
    private Vector3 _defaultLabelLocalPosition;
    /// <summary>
    /// Filled in child order, so the first child named Bar is index 0 and fills at level 1.
    /// </summary>
    private List<SpriteRenderer> _bars = new List<SpriteRenderer>();

    void Awake( ) 
    {
        // Only direct children are checked; nested objects with these names are not found.
        foreach ( Transform transform in this.transform ) 
        {
            if (transform.gameObject.name == "Gauge")
            {
                _gauge = transform.GetComponent<SpriteRenderer>();
            }
            if (transform.gameObject.name == "Bar")
            {
                _bars.Add ( transform.GetComponent<SpriteRenderer>() );
            }
            if (transform.gameObject.name == "Label")
            {
                _label = transform.GetComponent<SpriteRenderer>();
                _originalScale = _label.transform.localScale;
                _labelshake = _label.GetComponent<Shake>();
                _colourCycle = _label.GetComponent<ColourCycle>();
            }
        }
    }

    void Start( ) 
    {
        _defaultLabelLocalPosition = _label.transform.localPosition;
    }


    public void DrawMultiplier( ) 
    {
        Multiplier multiplier = PlayerSettingManager.Instance.Player (HSGlobals.GameGlobals.PlayerNumber).CurrentMultiplier;
        DrawBars ( multiplier );
        DrawLabel ( multiplier );
    }

    public void DrawGauge( )
    {
        Multiplier multiplier = PlayerSettingManager.Instance.Player (HSGlobals.GameGlobals.PlayerNumber).CurrentMultiplier;

        // Set GaugeSprite scale
        float drainpercentage = multiplier.DrainPercentage;
        // Example: with a maximum of 44 and a drain of 25 percent the width is 33; a drain above
        // 100 would go negative, hence the clamp to 0.
        float newwidth = GaugeMaxWidth - (GaugeMaxWidth * (drainpercentage / 100));
        if (newwidth < 0) newwidth = 0;
        _gauge.transform.localScale = new Vector3(newwidth, 1, 1);
    }

    public void MaxMultiplierAnimateStart( ) 
    {
        _maxMultiplierAnimSequence = DOTween.Sequence ();
        
        _maxMultiplierAnimSequence.Append ( _label.transform.DOScale( new Vector3( 1.7f, 2.25f, 2 ), 0.25f ) );
        _maxMultiplierAnimSequence.AppendInterval ( 0.25f );
        _maxMultiplierAnimSequence.Append ( _label.transform.DOScale( _originalScale, 0.25f ) );
        // The loop count of -1 repeats the 0.75 second cycle (grow, hold, shrink) until it is
        // killed.
        _maxMultiplierAnimSequence.SetEase ( Ease.Linear ).SetLoops ( -1 );

        _colourCycle.RunColourCycle( );
    }

    public void MaxMultiplierAnimateStop( ) 
    {
        // Calling this before any start does nothing.
        if ( _maxMultiplierAnimSequence == null )
        {
            return;
        }

        _colourCycle.StopColourCycle( );

        if (_maxMultiplierAnimSequence.IsPlaying () == true)
        {
            _maxMultiplierAnimSequence.Kill (complete: false);
        }

        // Killing mid-loop can leave the label at an in-between scale, so the original scale is
        // restored.
        _label.transform.localScale = _originalScale;
    }

    private void DrawBars( Multiplier multiplier )
    {
        // Example with three bars at level 2: bars one and two are full and bar three empty; level
        // 0 leaves all empty.
        for (int i = 1; i <= _bars.Count; i++)
        {
            SpriteRenderer bar = _bars[i-1];
            if (multiplier.MultiplierLevel < i) 
            {
                bar.sprite = BarEmpty;
            } 
            else 
            {
                bar.sprite = BarFull;
            }
        }
    }
    private void DrawLabel( Multiplier multiplier )
    {
        // just a precaution
        if (Multipliers.Count <= multiplier.MultiplierLevel)
        {
            return;
        }

        _label.sprite = Multipliers[multiplier.MultiplierLevel];


        // Shakes only when the level rises; the callback puts the label back at the position
        // recorded in Start.
        if (multiplier.MultiplierLevel > _lastMultiplierLevel) 
        {
            _labelshake.AnimateShake(0.25f, 2.5f, 20, () => { _label.transform.localPosition = _defaultLabelLocalPosition; }  );
        }

        _lastMultiplierLevel = multiplier.MultiplierLevel;
    }
}
