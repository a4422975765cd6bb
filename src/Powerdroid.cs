/*
 * Runs a collectable powerdroid: Start picks its sprite and voice line from PowerdroidType and
 * starts an endless bob unless Stationary is set. Collection happens when the droid touches the
 * sentinel during Targets or BossBattle, or when an attract move started by Attract finishes.
 * Collection plays the voice, attaches the type to the sentinel, spawns four pickup effects and
 * destroys the droid, and it credits a mixer player when PlayerStat is set. SetTimeout flashes and
 * destroys an uncollected droid. The static GetAvailableType picks a type for a new droid from
 * those compatible with droids already attached or in the scene.
 */
using UnityEngine;

using DG.Tweening;
using HyperSentinel.Mixer;
using HyperSentinel.Controller;
using System.Collections.Generic;
using System;

public class Powerdroid : MonoBehaviour, IMixerTaggable
{
    public HSGlobals.GameGlobals.PowerdroidTypes PowerdroidType;

    public AttachmentFx AttachmentFxPrefab;

    public Sprite SpriteBuddy;

    public Sprite SpriteDualBeam;

    public Sprite SpriteArcStreamer;

    public Sprite SpritePlasmaRifle;

    public Sprite SpriteAstroMace;
    public Sprite SpriteDoubleLazer;

    public NameTag _NameTagPrefab;

    private SpriteRenderer _spriteRenderer;

    private SoundFxPlayer _SoundPlayer;

    /// <summary>
    /// Chosen in Start from PowerdroidType; CollectPowerdroid plays it on pickup.
    /// </summary>
    private string _voiceFx;

    private Sequence _moveSequence;

    private GameplayManager _gameplayManager;

    private SpriteRenderer _sentinelRenderer;

    /// <summary>
    /// Set by Attract; while true, Update keeps steering the droid toward the sentinel.
    /// </summary>
    private bool _attracted = false;
    /// <summary>
    /// The current attract tween; FollowPlayer starts no new one while it plays.
    /// </summary>
    private Tweener attractMove;

    public MixerPlayerStat PlayerStat { get; set; }

    private bool _stationary = false;
    /// <summary>
    /// Must be set before Start to stop the bob from starting; setting it later kills any running
    /// bob whatever the value.
    /// </summary>
    public bool Stationary
    {
        get
        {
            return _stationary;
        }

        set
        {
            if (_moveSequence != null)
            {
                _moveSequence.Kill();
            }

            _stationary = value;
        }
    }

    void Awake()
    {
        _spriteRenderer = GetComponent<SpriteRenderer>();

        var game = GameObject.FindGameObjectWithTag(HSGlobals.GameGlobals.GameObjectTags.Game);

        if (game != null)
        {
            _gameplayManager = game.GetComponent<GameplayManager>();
        }

        // A missing sentinel leaves _sentinelRenderer null, which makes FollowPlayer do nothing.
        var sentinel = GameObject.FindGameObjectWithTag(HSGlobals.GameGlobals.GameObjectTags.Sentinel);

        if (sentinel != null)
        {
            _sentinelRenderer = sentinel.GetComponent<SpriteRenderer>();
        }
    }

    // Use this for initialization
    void Start ()
    {
        _SoundPlayer = AudioUtils.GetSoundFxPlayer();

        // Assign sprite based on their type
        switch(PowerdroidType)
        {
            case HSGlobals.GameGlobals.PowerdroidTypes.Buddy:
                _spriteRenderer.sprite = SpriteBuddy;
                _voiceFx = "SpeechBuddy";
                break;

            case HSGlobals.GameGlobals.PowerdroidTypes.DualBeam:
                _spriteRenderer.sprite = SpriteDualBeam;
                _voiceFx = "SpeechDualBeam";
                break;

            case HSGlobals.GameGlobals.PowerdroidTypes.ArcStreamer:
                _spriteRenderer.sprite = SpriteArcStreamer;
                _voiceFx = "SpeechArcStreamer";
                break;

            case HSGlobals.GameGlobals.PowerdroidTypes.PlasmaRifle:
                _spriteRenderer.sprite = SpritePlasmaRifle;
                _voiceFx = "SpeechPlasmaRifle";
                break;

            case HSGlobals.GameGlobals.PowerdroidTypes.AstroMace:
                _spriteRenderer.sprite = SpriteAstroMace;
                _voiceFx = "SpeechAstroMace";
                break;

            case HSGlobals.GameGlobals.PowerdroidTypes.DualLazer:
                _spriteRenderer.sprite = SpriteDoubleLazer;
                _voiceFx = "SpeechDoubleLazer";
                break;

            default:
                break;
        }

        if (Stationary == false)
        {
            StartMoving();
        }
    }
	
	// Update is called once per frame
	void Update ()
    {
        if (_attracted == true)
        {
            FollowPlayer();
        }
    }

    /// <summary>
    /// Flashing starts flashPeriod before the end, so a timeout of 10 starts it at 8. The last
    /// argument makes the delay run on unscaled time.
    /// </summary>
    public void SetTimeout(float timeoutPeriod)
    {
        var flashPeriod = 2.0f;

        DOVirtual.DelayedCall(timeoutPeriod - flashPeriod, () =>
        {
            FlashRemoval(flashPeriod);
        }, true);
    }

    void FlashRemoval(float flashPeriod)
    {
        var loopDuration = 0.1f;
        // With a flashPeriod of 2 this gives 20 loops. Each loop shows the sprite for 0.1 s and
        // hides it for 0.1 s, so the flashing lasts 4 s before the droid is destroyed.
        var loopCount = (int) (flashPeriod / loopDuration);

        // Create flashing animation
        Sequence flashSequence = DOTween.Sequence();

        // A zero-length fade sets alpha at once, giving a hard blink instead of a smooth fade.
        flashSequence.Append(_spriteRenderer.DOFade(1f, 0f));
        flashSequence.AppendInterval(loopDuration);

        flashSequence.Append(_spriteRenderer.DOFade(0f, 0f));
        flashSequence.AppendInterval(loopDuration);

        flashSequence.SetLoops(loopCount);

        flashSequence.OnComplete(() =>
        {
            Destroy(gameObject);
        });
    }

    /// <summary>
    /// Collects the types of every tagged attachment and every loose powerdroid, then walks the
    /// enum's index range to build the allowed list. One entry is picked uniformly, or None is
    /// returned when nothing is allowed.
    /// </summary>
    public static HSGlobals.GameGlobals.PowerdroidTypes GetAvailableType()
    {
        var attachments = GameObject.FindGameObjectsWithTag(HSGlobals.GameGlobals.GameObjectTags.PowerdroidAttachment);

        var powerdroids = GameObject.FindGameObjectsWithTag(HSGlobals.GameGlobals.GameObjectTags.Powerdroid);

        List<HSGlobals.GameGlobals.PowerdroidTypes> exceptions = new List<HSGlobals.GameGlobals.PowerdroidTypes>();

        foreach (GameObject attachmentObject in attachments)
        {
            PowerdroidAttachment powerdroidAttachment = attachmentObject.GetComponent<PowerdroidAttachment>();

            if (powerdroidAttachment != null)
            {
                exceptions.Add(powerdroidAttachment.PowerdroidType);
            }
        }

        foreach(GameObject powerdroidObject in powerdroids)
        {
            Powerdroid powerdroid = powerdroidObject.GetComponent<Powerdroid>();

            if (powerdroid != null)
            {
                exceptions.Add(powerdroid.PowerdroidType);
            }
        }

        List<HSGlobals.GameGlobals.PowerdroidTypes> allTypes = new List<HSGlobals.GameGlobals.PowerdroidTypes>();

        var typeCount = Enum.GetNames(typeof(HSGlobals.GameGlobals.PowerdroidTypes)).Length; 

        // Each index adds a fixed type under its own exclusion: 1 adds Buddy unless ArcStreamer is
        // present, 2 adds DualBeam unless PlasmaRifle is, 3 adds ArcStreamer unless Buddy is, 4
        // adds PlasmaRifle unless DualBeam or DualLazer is, 5 adds AstroMace with no check, and 6
        // adds DualLazer unless PlasmaRifle is. Index 0 and any index above 6 add nothing.
        for (int i = 0; i < typeCount; i++)
        {
            switch(i)
            {
                case 1:
                    if (exceptions.Exists(t => t == HSGlobals.GameGlobals.PowerdroidTypes.ArcStreamer) == false)
                    {
                        allTypes.Add(HSGlobals.GameGlobals.PowerdroidTypes.Buddy);
                    }
                    break;

                case 2:
                    if (exceptions.Exists(t => t == HSGlobals.GameGlobals.PowerdroidTypes.PlasmaRifle) == false)
                    {
                        allTypes.Add(HSGlobals.GameGlobals.PowerdroidTypes.DualBeam);
                    }
                    break;

                case 3:
                    if (exceptions.Exists(t => t == HSGlobals.GameGlobals.PowerdroidTypes.Buddy) == false)
                    {
                        allTypes.Add(HSGlobals.GameGlobals.PowerdroidTypes.ArcStreamer);
                    }
                    break;

                case 4:
                    if (exceptions.Exists(t => t == HSGlobals.GameGlobals.PowerdroidTypes.DualBeam) == false)
                    {
                        // Ensure lazers don't occur together
                        if (exceptions.Exists(t => t == HSGlobals.GameGlobals.PowerdroidTypes.DualLazer) == false)
                        { 
                            allTypes.Add(HSGlobals.GameGlobals.PowerdroidTypes.PlasmaRifle);
                        }
                    }
                    break;

                case 5:
                    allTypes.Add(HSGlobals.GameGlobals.PowerdroidTypes.AstroMace);
                    break;

                case 6:
                    if (exceptions.Exists(t => t == HSGlobals.GameGlobals.PowerdroidTypes.PlasmaRifle) == false)
                    {
                        allTypes.Add(HSGlobals.GameGlobals.PowerdroidTypes.DualLazer);
                    }
                    break;
            }
        }
        
        var powerdroidType = HSGlobals.GameGlobals.PowerdroidTypes.None;

        if (allTypes.Count > 0)
        {
            // The int overload excludes the upper bound, so r is a valid index: with three allowed
            // types it is 0, 1 or 2.
            int r = UnityEngine.Random.Range(0, allTypes.Count);
            
            powerdroidType = allTypes[r];
        }

        return powerdroidType;
    }

    public void RemovePowerdroid()
    {
        if (_moveSequence != null)
        {
            _moveSequence.Kill();
        }

        Destroy(gameObject);
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        // Outside these two states contact does nothing, so a droid cannot be collected by touch
        // in other phases.
        if (_gameplayManager.CurrentState != GameplayManager.GameplayState.Targets && _gameplayManager.CurrentState != GameplayManager.GameplayState.BossBattle)
        {
            return;
        }

        // Null for anything other than the sentinel; CollectPowerdroid ignores that case.
        var sentinel = col.gameObject.GetComponent<SentinelRender>();

        CollectPowerdroid(sentinel);
    }

    void CollectPowerdroid(SentinelRender sentinel)
    {
        if (sentinel == null)
        {
            return;
        }

        _SoundPlayer.Play(_voiceFx, 0.0f);

        // The sentinel receives only the type; this object is destroyed below.
        sentinel.AttachPowerdroid(PowerdroidType);

        // Runs before RemovePowerdroid because the effects are parented to the sentinel, not to
        // this droid, so they outlive it.
        AnimatePickup(sentinel);

        RemovePowerdroid();

        // Unity defers Destroy to the end of the frame, so the mixer credit below still runs.
        if (PlayerStat != null)
        {
            CollectedMixer();
        }
    }

    public void Attract()
    {
        _attracted = true;
    }

    #region Mixer Helper Material

    private void CollectedMixer()
    {    
        MixerAllyScored(PlayerStat, 1);
    }

    /// <summary>
    /// Example: a player with a DefenceCount of 3 goes to 4, and a blue name tag appears at the
    /// droid's position.
    /// </summary>
    private void MixerAllyScored(MixerPlayerStat mixerPlayer, int defenceAmount)
    {
        if (mixerPlayer == null)
        {
            return;
        }

        // Update defence count
        mixerPlayer.DefenceCount += defenceAmount;

        // Update defence animation
        AnimateNameTag(mixerPlayer.NameTagText, ColourHelper.RGBToUnity(0, 100, 255));
    }

    public void AnimateNameTag(string nameTagText, Color tagColour)
    {
        if (_NameTagPrefab == null)
        {
            return;
        }

        // An empty name shows no tag.
        if (nameTagText == string.Empty)
        {
            return;
        }

        NameTag nameTag = Instantiate(_NameTagPrefab);

        nameTag.transform.position = transform.position;

        nameTag.TagColour = tagColour;

        nameTag.UpdateText(nameTagText);

        nameTag.ApplyFadeOut(0.5f, 2f, 2f);
    }

    #endregion

    private void SetColour(Color colour)
    {
        _spriteRenderer.color = colour;
    }

    /// <summary>
    /// Relative moves go up 25 and then down 25 over 1.5 s each, so every 3 s loop ends where it
    /// began, and SetLoops(-1) repeats it forever.
    /// </summary>
    private void StartMoving()
    {
        // Create bobbing movement
        _moveSequence = DOTween.Sequence();

        _moveSequence.Append(transform.DOLocalMoveY(25, 1.5f));
        _moveSequence.Append(transform.DOLocalMoveY(-25, 1.5f));

        _moveSequence.SetRelative();

        _moveSequence.SetLoops(-1);
    }

    private void AnimatePickup(SentinelRender parentRenderer)
    {
        if (parentRenderer.transform != null)
        {
            // Four effects, red, orange, yellow and green, start shrinking at 0, 0.15, 0.30 and
            // 0.45 s.
            float delay = 0;

            for (int i = 0; i < 4; i++)
            {
                var colour = ColourHelper.WhiteColour;

                switch (i)
                {
                    case 0:
                        colour = ColourHelper.RedColour;
                        break;
                    case 1:
                        colour = ColourHelper.OrangeColour;
                        break;
                    case 2:
                        colour = ColourHelper.YellowColour;
                        break;
                    case 3:
                        colour = ColourHelper.GreenColour;
                        break;
                }

                var attachmentFx = Instantiate(AttachmentFxPrefab);
                // Parented before Animate, which resets localPosition so each effect sits on the
                // sentinel's origin.
                attachmentFx.transform.parent = parentRenderer.transform;
                attachmentFx.SetColour(colour);

                attachmentFx.Animate(delay);

                delay += 0.15f;
            }
        }
    }

    private void FollowPlayer()
    {
        if (_sentinelRenderer == null)
        {
            return;
        }

        if (attractMove != null && attractMove.IsPlaying())
        {
            return;
        }

        Vector3 nextLocation = _sentinelRenderer.transform.position;

        var sentinelMotion = _sentinelRenderer.gameObject.GetComponent<SentinelMotion>();

        if (sentinelMotion != null)
        {
            // The target is 50 units to the side the sentinel is moving toward, as given by
            // CurrentDirection.
            if (sentinelMotion.CurrentDirection == SentinelMotion.Direction.Left)
            {
                nextLocation = new Vector3(nextLocation.x - 50, nextLocation.y, nextLocation.z);
            }
            else
            {
                nextLocation = new Vector3(nextLocation.x + 50, nextLocation.y, nextLocation.z);
            }
        }

        float distance = SpriteHelper.DistanceToLocation(transform, nextLocation);

        // Only an exact zero returns here; any other distance starts a new tween.
        if (distance == 0)
        {
            return;
        }

        if (AttackDirector.instance != null)
        {
            // Called each time a new attract tween starts.
            AttackDirector.instance.DetachPowerdroid();
        }

        // The droid moves at about 300 units per second, so 150 units away gives 0.5 s. The target
        // is fixed when the tween starts and is not tracked during it.
        var moveDuration = 1f * (distance / 300);

        Tweener moveTweener = transform.DOMove(nextLocation, moveDuration).SetEase(Ease.InCubic);
        // On completion the droid is collected through CollectPowerdroid whether or not the
        // sentinel is still at that spot.
        attractMove = moveTweener.OnComplete(() =>
        {
            var sentinelRender = _sentinelRenderer.gameObject.GetComponent<SentinelRender>();
            CollectPowerdroid(sentinelRender);
        });
    }
}
