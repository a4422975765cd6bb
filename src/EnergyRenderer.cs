/*
 * Draws one segment of the energy gauge. Its colour comes from the parent gauge's CurrentEnergy
 * compared with this bar's own level and the shared thresholds. It runs DOTween effects: a rainbow
 * colour cycle, a looping alpha pulse, a colour flash with a fixed count, and a jump. The colour
 * cycle takes precedence: while it runs, drawing and both pulses leave the bar alone. Starting a
 * rainbow pauses any running pulse and resumes it when the rainbow ends.
 */
using UnityEngine;
using DG.Tweening;
using static HSGlobals.GameGlobals;

public class EnergyRenderer : MonoBehaviour
{
    const string ActionKey_EnergyJump = "energy-jump";
    private EnergyGauge _EnergyGauge;
    private SpriteRenderer _Renderer;
    private SoundFxPlayer _soundPlayer;
    private ColourCycle _colourCycle;
    
    /// <summary>
    /// Stops overlapping jump requests from stacking on this bar; the jump sequence's last callback
    /// clears it.
    /// </summary>
    private bool _IsJumping;
    private bool _IsColourPulsing;
    
    /// <summary>
    /// Energy needed for this bar to be lit. For example, a bar at level 3 is lit at energy 3 or
    /// more and empty at 2.
    /// </summary>
    public int _EnergyBarLevel;
    
    public Color _EmptyColour;
    public Color _FullColour;
    public Color _LowColour;
    public Color _DangerColour;
    
    /// <summary>
    /// Used while _IsColourPulsing is set, in place of the threshold colours.
    /// </summary>
    private Color _CurrentPulseColour;
    private Tween _colourCycleCallback;
    /// <summary>
    /// The looping pulse is kept so a rainbow can pause and resume it; OnKill sets it back to null.
    /// </summary>
    private Sequence _fadeSequence;

    private void Awake ()
    {
        _EnergyGauge = GetComponentInParent<EnergyGauge>();
        _Renderer = GetComponent<SpriteRenderer>();
        
        _soundPlayer = AudioUtils.GetSoundFxPlayer ();
        _colourCycle = GetComponent<ColourCycle>();
    }
    
    public bool IsBarEmpty {
        get { return _EnergyGauge.CurrentEnergy < _EnergyBarLevel; }
    }
    
    public void DrawEnergyBar ()
    {
        if (_EnergyGauge == null)
            return;
        
        if( IsBarEmpty == true ){
            _Renderer.color = _EmptyColour;
            return;
        }
        
        // Empty bars have already been set to the empty colour above; lit bars keep the cycle's
        // colours while it runs.
        if(_colourCycle.IsRunning == true)
            return;
        
        Color colour = _EmptyColour;
        
        // Order of choice: flash override, then above LowLevel full, then above DangerLevel low,
        // else danger.
        if(_IsColourPulsing == true){
            colour = _CurrentPulseColour;
        }else if(_EnergyGauge.CurrentEnergy > LowLevel){
            colour = _FullColour;
        }else if(_EnergyGauge.CurrentEnergy > DangerLevel) {
            colour = _LowColour;
        }else{
            colour = _DangerColour;
        }
        
        _Renderer.color = colour;
    }
    
    public void DrawRainbowGauge(float duration){
        if (_EnergyGauge == null)
            return;
        
        // Empty bars do not join the rainbow; they are drawn with the empty colour instead.
        if( IsBarEmpty == true ){
            DrawEnergyBar();
            return;
        }
        
        if (_colourCycle == null)
            return;
        
        if (_colourCycle.IsRunning == true) {
            // Killing the old end callback stops an earlier rainbow from ending the new one early.
            _colourCycleCallback.Kill ();
            _colourCycle.StopColourCycle ();
        }
        
        if(_fadeSequence != null && _fadeSequence.IsPlaying() == true){
            _fadeSequence.Pause();
        }
        
        // 1/24 × 2 is about 0.083, passed as the cycle speed.
        float colourCycleSpeed = (1f/24f)*2f;
        _colourCycle.RunColourCycle(colourCycleSpeed);
        
        // The final true makes the delay ignore the time scale, so the rainbow lasts real seconds.
        _colourCycleCallback = DOVirtual.DelayedCall (duration, () =>
        {
            _colourCycle.StopColourCycle ();
            DrawEnergyBar ();
            
            if(_fadeSequence != null && _fadeSequence.IsActive() == true)
            {
                _fadeSequence.Play ();
            }
        }, true);

    }
    
    public void JumpBar (float waitTime, float jumpAmount)
    {
        if (_IsJumping == true)
            return;
        
        _IsJumping = true;
        // The starting y is saved so the bar can be snapped back exactly after the jump.
        var origPos = transform.position.y;
        
        Sequence sequence = DOTween.Sequence ();
        sequence.SetId (ActionKey_EnergyJump);
        
        sequence.AppendInterval (waitTime);
        // A single jump of 0.4 s that lands on the current position; the zero-duration DOMoveY
        // that follows removes any leftover drift.
        sequence.Append (transform.DOJump (transform.position, jumpAmount, 1, 0.4f, false));
        sequence.Append (transform.DOMoveY (origPos, 0, true));
        sequence.AppendCallback (() =>{
            _IsJumping = false;
        });
    }
    
    public void Pulse (float pulseRate) {
        if( IsBarEmpty == true)
            return;
        
        if( pulseRate <= 0)
            return;
        
        if(_colourCycle.IsRunning == true)
            return;

        // A new looping sequence each call. The gauge kills older ones through the shared id
        // before calling Pulse.
        _fadeSequence = DOTween.Sequence ();
        _fadeSequence.SetId (EnergyGauge.ActionKey_EnergyPulse);
        
        _fadeSequence.Append (_Renderer.DOFade (0, 0.25f));
        // At the faded-out point of each loop, a sound is chosen from the current energy, so the
        // warning tracks the level.
        _fadeSequence.AppendCallback (() =>{
            
            if(_EnergyGauge.CurrentEnergy <= DangerLevel){
                _soundPlayer.Play ("EnergyLow");
            }
            else if(_EnergyGauge.CurrentEnergy <= LowLevel){
                _soundPlayer.Play ("EnergyWarning");
            }
        });
        
        _fadeSequence.Append (_Renderer.DOFade (1, 0.25f));
        // One loop lasts 0.25 + 0.25 + pulseRate seconds. For example, 0.1 gives 0.6 s.
        _fadeSequence.AppendInterval (pulseRate);
        
        // -1 loops forever. The pulse ends only when killed, and OnKill then clears the reference
        // and restores the bar colour.
        _fadeSequence.SetLoops (-1);
        _fadeSequence.OnKill (() =>{
            _fadeSequence = null;
            DrawEnergyBar();
        });
        
        _fadeSequence.Play ();
    }
    
    public void PulseColour (Color colour, int numberOfPulses) {
        if( IsBarEmpty == true)
            return;
        
        if(_colourCycle.IsRunning == true)
            return;
        
        float duration = 0.1f;
        
        // Set before DrawEnergyBar so the bar is drawn in the flash colour.
        _CurrentPulseColour = colour;
        _IsColourPulsing = true;
        DrawEnergyBar();
        
        // This sequence has no id and is not stored, so the gauge's pulse kill does not stop it.
        // Each loop takes 0.3 s, so 3 pulses last 0.9 s before OnComplete restores the normal
        // colour.
        Sequence fadeSequence = DOTween.Sequence();
        fadeSequence.Append (_Renderer.DOFade (0, duration).SetEase (Ease.Linear));
        fadeSequence.Append (_Renderer.DOFade (1, duration).SetEase (Ease.Linear));
        fadeSequence.AppendInterval (duration);
        fadeSequence.SetLoops (numberOfPulses);
        
        fadeSequence.OnComplete (() =>
        {
            _IsColourPulsing = false;
            DrawEnergyBar();
        });
    }
}
