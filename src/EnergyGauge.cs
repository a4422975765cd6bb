/*
 * Shows the player's energy on the HUD. The value lives in the player's record in
 * PlayerSettingManager. Every frame the gauge compares it with the value seen last frame, then
 * updates the edge fade, restarts the warning pulses and schedules recharge. Recharge adds one
 * unit per interval up to Energy_Maximum, but only while the player has control and surge mode is
 * off. All drawing is passed to the child EnergyRenderer bars. The rainbow end time is kept so
 * that a recharge redraw can restart the rainbow for the time still left.
 */
using UnityEngine;
using DG.Tweening;
using static HSGlobals.GameGlobals;
using GlobalExtensions;

public class EnergyGauge : MonoBehaviour {
    /// <summary>
    /// Tween id shared with EnergyRenderer.Pulse, so CheckEnergyState can stop every bar's looping
    /// pulse with one DOTween.Kill.
    /// </summary>
    public const string ActionKey_EnergyPulse = "energy-pulse";

    private Bounds _ScreenBounds;
    private Camera _HUDCamera;
    private SoundFxPlayer _soundPlayer;
    private GameplayManager _gameplayManager;
    private HUDEdgeFadeHandler _edgeFader;

    /// <summary>
    /// Starts at 0, so on the first Update any positive energy counts as a change. That sets the
    /// edge fade and records the value without scheduling a recharge, because it is not a decrease.
    /// </summary>
    private float _LastEnergy;
    /// <summary>
    /// float.MinValue means no rainbow is active, so the remaining-time check in
    /// CheckEnergyRecharge fails.
    /// </summary>
    private float _InvincibleEndTime = float.MinValue;

    public float SafeAreaPaddingX = 15;
    public float SafeAreaPaddingY = 15;
    /// <summary>
    /// Seconds from an energy loss to the first recharge tick; EnergyBarIncreaseTimer is the gap
    /// between later ticks, doubled on Hard and Retrogamer.
    /// </summary>
    public float EnergyStartIncreaseTimer = 7f;
    public float EnergyBarIncreaseTimer = 0.2f;

    /// <summary>
    /// 0 means no recharge is scheduled. It is set only by a drop in energy or by a recharge tick.
    /// </summary>
    private float _NextRechargeTime;

    /// <summary>
    /// Reads and writes go straight to the player's settings record, so a change made by any other
    /// code is picked up by CheckEnergyState on the next frame.
    /// </summary>
    public int CurrentEnergy {
        get { return PlayerSettingManager.Instance.Player (HSGlobals.GameGlobals.PlayerNumber).CurrentEnergy; }
        set { PlayerSettingManager.Instance.Player (HSGlobals.GameGlobals.PlayerNumber).CurrentEnergy = value; }
    }

    private void Awake () {
        _HUDCamera = GetComponentInParent<Camera> ();
        _ScreenBounds = _HUDCamera.OrthographicBounds ();

        _soundPlayer = AudioUtils.GetSoundFxPlayer ();

        var goGame = GameObject.FindGameObjectWithTag (HSGlobals.GameGlobals.GameObjectTags.Game);
        if (goGame != null) {
            _gameplayManager = goGame.GetComponent<GameplayManager> ();
        }

        // Found by name under the same parent; if it is missing, UpdateEdgeFader does nothing.
        var goEdgeFade = this.transform.parent.Find ("HUDEdgeFade");
        if (goEdgeFade != null) {
            _edgeFader = goEdgeFade.GetComponent<HUDEdgeFadeHandler> ();
        }
    }

    private void Start () {
        // Anchors the gauge to the bottom of the HUD camera's bounds. For example, extents.y 270
        // and padding 15 give a local y of -255.
        transform.localPosition = new Vector3 (-7, -_ScreenBounds.extents.y + SafeAreaPaddingY, 1);
        DrawEnergyGauge ();
    }

    private void Update () {
        // Runs first so that a drop this frame resets _NextRechargeTime before the recharge check
        // reads it.
        CheckEnergyState ();
        CheckEnergyRecharge ();
    }

    public void DrawEnergyGauge () {
        var renderers = GetComponentsInChildren<EnergyRenderer> ();
        foreach (var renderer in renderers) {
            renderer.DrawEnergyBar ();
        }
    }

    public void DrawRainbowGauge (float duration) {
        // Storing the end time lets a later recharge tick resume the rainbow for whatever time
        // remains.
        _InvincibleEndTime = Time.time + duration;

        var renderers = GetComponentsInChildren<EnergyRenderer> ();
        foreach (var renderer in renderers) {
            renderer.DrawRainbowGauge (duration);
        }
    }

    public void AnimateEnergyGaugeJump () {

        float jumpAmount = 20;

        float waitTimeDelta = 0;

        var renderers = GetComponentsInChildren<EnergyRenderer> ();
        // Shuffling randomises the stagger order. With five bars the start delays are 0, 0.02,
        // 0.04, 0.06 and 0.08 s; a bar that is still jumping ignores the call.
        renderers.Shuffle ();

        foreach (var renderer in renderers) {
            renderer.JumpBar (waitTimeDelta, jumpAmount);

            waitTimeDelta += 0.02f;
        }
    }

    public void UpdateEdgeFader () {
        if (_edgeFader == null)
            return;

        // The lowest threshold is tested first, so energy at or below DangerLevel gets red even
        // though it is also at or below LowLevel.
        if (CurrentEnergy <= DangerLevel)
            _edgeFader.ShowEdgeFade (ColourHelper.RedColour, HUDEdgeFadeHandler.EdgeAmount.EdgeHigh);
        else if (CurrentEnergy <= LowLevel)
            _edgeFader.ShowEdgeFade (ColourHelper.YellowColour, HUDEdgeFadeHandler.EdgeAmount.EdgeSmall);
        else
            _edgeFader.HideEdgeFade ();
    }

    public void PulseColour (Color colour, int numberOfPulses) {
        var renderers = GetComponentsInChildren<EnergyRenderer> ();
        foreach (var renderer in renderers) {
            renderer.PulseColour (colour, numberOfPulses);
        }
    }

    public void PulseGauge (float pulseRate) {

        var renderers = GetComponentsInChildren<EnergyRenderer> ();
        foreach (var renderer in renderers) {
            renderer.Pulse (pulseRate);
        }
    }

    private void CheckEnergyRecharge () {
        if (_gameplayManager.IsUnderPlayerControl == false)
            return;

        if (_gameplayManager.IsSurgeMode == true)
            return;

        // A tick needs energy below the maximum, a scheduled time, and that time passed. Each tick
        // moves the schedule forward, so energy rises one unit per interval.
        if (CurrentEnergy < Energy_Maximum && _NextRechargeTime != 0 && Time.time > _NextRechargeTime) {
            UpdateEnergy (1);
            DrawEnergyGauge ();

            //Continue rainbow after recharge?
            if (Time.time < _InvincibleEndTime) {
                // For example, if the rainbow ends at 12.0 and it is now 10.5, the rainbow reruns
                // for 1.5 s after the redraw reset the bar colours.
                var remainTime = _InvincibleEndTime - Time.time;
                DrawRainbowGauge (remainTime);
            }
        }
    }

    private void UpdateEnergy (int amount) {

        CurrentEnergy += amount;
        _soundPlayer.Play ("EnergyRestore");

        var settings = PlayerSettingManager.Instance.Player (HSGlobals.GameGlobals.PlayerNumber);
        if (settings.SkillLevel == SkillLevel.Hard || settings.SkillLevel == SkillLevel.Retrogamer) {
            // For example, at Time.time 20 with a timer of 0.2, the next tick is at 20.4 on Hard
            // or Retrogamer and at 20.2 otherwise.
            _NextRechargeTime = Time.time + (EnergyBarIncreaseTimer * 2);
        } else {
            _NextRechargeTime = Time.time + EnergyBarIncreaseTimer;
        }
    }

    private void CheckEnergyState () {
        // Runs only on frames where energy changed, whatever the source of the change.
        if (CurrentEnergy != _LastEnergy) {
            UpdateEdgeFader ();

            // Stops all pulse loops; their OnKill redraws the bar colour. A new pulse starts only
            // if energy dropped into a warning range.
            DOTween.Kill (ActionKey_EnergyPulse);

            if (CurrentEnergy < _LastEnergy) {
                // Any drop postpones recharge. A hit at 30 s means the first tick comes after 37
                // s.
                _NextRechargeTime = Time.time + EnergyStartIncreaseTimer;

                // The speech plays only when energy lands exactly on LowLevel, not when a drop
                // skips past it.
                if (CurrentEnergy == LowLevel) {
                    _soundPlayer.Play ("SpeechEnergyCritical");
                }

                // Pulse rate is the pause between fades, so lower energy blinks faster. Above
                // MidLevel it stays 0 and no pulse starts. Increases never restart a pulse.
                float pulseRate = 0;

                if (CurrentEnergy <= DangerLevel) {
                    pulseRate = 0.05f;
                } else if (CurrentEnergy <= LowLevel) {
                    pulseRate = 0.1f;
                } else if (CurrentEnergy <= MidLevel) {
                    pulseRate = 0.75f;
                }

                if (pulseRate > 0)
                    PulseGauge (pulseRate);
            }

            _LastEnergy = CurrentEnergy;
        }
    }
}
