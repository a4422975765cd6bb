/*
 * A switch that, when toggled, flips its own sprite, plays the Switch sound and toggles every
 * SwitchWall under the Destroyer-tagged object, which are gathered once in Awake. Toggles closer
 * together than SwitchRateSensitivity seconds are ignored.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;

public class WallSwitch : MonoBehaviour
{
    public Sprite SwitchedOnSprite;
    public Sprite SwitchedOffSprite;

    public bool SwitchedOn = true;
    public float SwitchRateSensitivity = 1.0f;

    private GameObject _destroyer;
    private List<SwitchWall> _switchWalls = new List<SwitchWall>();
    private SpriteRenderer _spriteRenderer;
    private SoundFxPlayer _soundPlayer;
    private float _lastSwitchTime;

    void Awake()
    {
        _spriteRenderer = GetComponent<SpriteRenderer>();
        _soundPlayer = AudioUtils.GetSoundFxPlayer();

        _destroyer = GameObject.FindGameObjectWithTag(HSGlobals.GameGlobals.GameObjectTags.Destroyer);
        GatherWallSwitches();
    }

    // Use this for initialization
    void Start()
    {
        UpdateSwitchState();
    }

    public void ToggleSwitchState()
    {
        // _lastSwitchTime starts at 0, so with a sensitivity of 1.0 any toggle in the first second
        // of play is ignored. A toggle at 3.4 s after one at 3.0 s is dropped too.
        if (Time.time - _lastSwitchTime < SwitchRateSensitivity)
        {
            return;
        }

        SwitchedOn = !SwitchedOn;
        UpdateSwitchState();
        _soundPlayer.Play("Switch");

        _switchWalls.ForEach(w => w.ToggleSwitchState());  
        _lastSwitchTime = Time.time;
    }

    private void UpdateSwitchState()
    {
        if (_spriteRenderer == null)
            return;

        if (SwitchedOn)
        {
            _spriteRenderer.sprite = SwitchedOnSprite;
        }
        else
        {
            _spriteRenderer.sprite = SwitchedOffSprite;
        }
    }

    private void GatherWallSwitches()
    {
        if (_destroyer != null)
        { 
            // Walls are found once, so walls added under the Destroyer later are not toggled.
            _switchWalls = _destroyer.transform.GetComponentsInChildren<SwitchWall>().ToList();
        }
    }
}
