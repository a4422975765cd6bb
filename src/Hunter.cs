/*
 * Controls a chasing enemy that fades in and then steers toward the sentinel while it is within a
 * detection radius. Update acts only when the hunter is neither launching nor exploding, and only
 * once a random 0.25 to 0.75 second interval has passed since the last move. Each move turns the
 * body and shadow toward the sentinel and sets a velocity that grows with distance. Leaving the
 * radius stops it. Explode handles termination, destruction by damage and collision detonation,
 * and runs once per hunter.
 */
using DG.Tweening;
using HyperSentinel.Mixer;
using System;
using System.Collections;
using UnityEngine;

public class Hunter : MonoBehaviour, IMixerTaggable
{
    /// <summary>
    /// Explode switches on these values; any value not listed still marks the hunter as exploding.
    /// </summary>
    public enum HunterExplosionType : int {
        Termination = 1,
        Destroyed = 2,
        Collision = 3,
    }

    #region  Public Properties
    public int HitScore = 0;
    public int HitAmount = 0;
    /// <summary>
    /// Also scales movement speed in MoveToLocation, not just the chase range.
    /// </summary>
    public float DetectionRadius = 250.0f;
    public float Speed = 400.0f;
    #endregion

    #region Instance Objects
    private GameObject _body;
    private GameObject _shadow;
    private Rigidbody2D _rigidBody;
    private Animator _animator;
    private SpriteRenderer _renderer;

    private Armour _armour;

    private SoundFxPlayer _soundPlayer;

    private bool _isLaunching;
    private bool _isExploding;

    private float _LastMoveTime = 0.0f;
    /// <summary>
    /// Current wait between moves; it starts at 0.75 and is rerolled from MoveRate after every move
    /// or stop.
    /// </summary>
    private float _moveRate = 0.75f;
    #endregion

    #region Public Properties
    public MixerPlayerStat PlayerStat { get; set; }
    #endregion

    #region Public Properties and Methods
    private float MoveRate {
        get {
            // Returns a new random value on every read.
            return UnityEngine.Random.Range(0.25f, 0.75f);
        }
    }

    private bool HasLastMoveTimeElapsed {
        get {
            // A zero time means stopped or never moved, so the next Update acts at once; MoveStop
            // sets it back to zero, so while the sentinel is out of range the check repeats every
            // frame.
            if (_LastMoveTime == 0) {
                return true;
            }

            if (Time.time - _LastMoveTime > _moveRate) {
                return true;
            }

            return false;
        }
    }

    private bool IsInDetectionRadius {
        get {
			// Returning false when either object is missing makes Update stop the hunter.
			if (_renderer == null || SentinelRender.instance == null) {
				return false;
			}

            return SpriteHelper.DistanceToLocation(_renderer.transform, SentinelRender.instance.transform.position) < DetectionRadius;
        }
    }

    public bool IsDestroyed {
        get {
            return _armour.destroyed;
        }
    }

    public bool IsInMotion {
        get {
            // Motion runs only after the launch delay clears and before any explosion starts.
            return (_isExploding == false && _isLaunching == false);
        }
    }
    #endregion

    #region Public Methods
    public void Launch() {
        // Blocks motion for one second while the sprite fades in from scale over 0.75 seconds; the
        // delayed call clears the flag.
        _isLaunching = true;
        SpriteHelper.SetAlpha(_renderer, 0.0f, true);
        SpriteHelper.AnimateFadeInFromScale(_renderer, 1.0f, 0.75f);

        DOVirtual.DelayedCall(1.0f, () => {
            _isLaunching = false;
        });
    }

    public void Explode(HunterExplosionType explosionType) {
        // Only the first call acts; a later call, such as a door termination after a collision,
        // returns immediately.
        if (_isExploding) {
            return;
        }
        _isExploding = true;

        switch (explosionType) {
            case HunterExplosionType.Termination:
                {
                    // Termination removes the hunter with a circle effect, without sound or score.
                    GroundExplosion.CreateExplosion(_renderer, GroundExplosion.ParticleAnimationType.Circle, false, 1.0f);
                    Destroy(gameObject);
                    break;
                }
            case HunterExplosionType.Destroyed:
                {
                    EnemyExplosion.Create(transform, EnemyExplosion.EnemyExplosionTypes.StarRed);
                    _soundPlayer.Play("Explosion5");
                    // Only destruction by damage awards HitScore.
                    if (ScoreHandler.instance != null) ScoreHandler.instance.UpdateScore(HitScore);
                    Destroy(gameObject);
                    break;
                }
            case HunterExplosionType.Collision:
                {
                    _soundPlayer.Play("ExplosionHunter");
                    // Collision does not destroy at once; DetonateHunter hides the hunter and
                    // removes it two seconds later.
                    DetonateHunter();
                    break;
                }
        }
    }
    #endregion

    #region Private Properties and Methods
    private void DetonateHunter() {
        // Zero scale hides the hunter while it stays alive to run the explosion coroutines, which
        // start at 0.1 and 0.25 seconds and each last one more second. Both finish by 1.25
        // seconds, before the 2-second destroy.
        transform.localScale = new Vector3(0.0f, 0.0f, 0.0f);

        float explosionDuration = 0.15f;
        float startAt = 0.1f;

        // create multiple explosions
        for( int i = 0; i < 2; ++ i ) {
            
            // run the explosion
            StartCoroutine( AnimateDetonationExplosion(startAt ) );
            startAt += explosionDuration;

        }    

        DOVirtual.DelayedCall(2.0f, () => {
            if ( gameObject != null ) {
                Destroy(gameObject);
            }
        } );
    }

    private IEnumerator AnimateDetonationExplosion(float delay)
    {
        yield return new WaitForSeconds(delay);

        // create a explosion 2d animated sprite and call it.
        GameObject parentScaleObject = null;
        GroundExplosion explosionObject = GroundExplosion.CreateExplosion(_renderer, GroundExplosion.ParticleAnimationType.HunterHit, true, 1.0f);

        // The explosion is reparented under a new object scaled 1.5, which enlarges it without
        // changing its own scale; zeroing its local position keeps it where it was created.
        parentScaleObject = new GameObject();
        parentScaleObject.name = "ExplosionParentScaler";
        parentScaleObject.transform.position = explosionObject.transform.position;
        parentScaleObject.transform.localScale = new Vector2( 1.5f, 1.5f );
        explosionObject.transform.parent = parentScaleObject.transform;
        explosionObject.transform.localPosition = new Vector2(0, 0);
        parentScaleObject.SetActive(true);

        yield return new WaitForSeconds(1.0f);

        // Destroying the parent removes the explosion parented to it as well.
        if ( parentScaleObject != null ) {
            Destroy(parentScaleObject);
        }
    }
    #endregion

    #region Event Methods
    #region Unity MonoBehaviour Methods
    void Awake() {
        // Only direct children named exactly Body and Shadow are picked up; either may be missing,
        // and RotateToLocation skips a missing one.
        foreach (Transform child in transform) {
            if (child.name == "Body") {
                _body = child.gameObject;
            }

            if (child.name == "Shadow") {
                _shadow = child.gameObject;
            }
        }

        _rigidBody = GetComponent<Rigidbody2D>();
        _animator = GetComponent<Animator>();
        _renderer = GetComponent<SpriteRenderer>();
		// Armour is searched on this object and then its parents.
		_armour = GetComponentInParent<Armour>();
        _soundPlayer = AudioUtils.GetSoundFxPlayer();
    }

    void Start() {
        _isExploding = false;
    }

    void Update() {
        if (IsInMotion == false) {
            return;
        }

        // Each move sets a velocity that the hunter keeps until the next interval elapses.
        if (HasLastMoveTimeElapsed) {
            if (IsInDetectionRadius) {
                RotateToLocation(SentinelRender.instance.transform.position);
                MoveToLocation(SentinelRender.instance.transform.position);
            } else {
                MoveStop();
            }
        }
    }

    private void RotateToLocation(Vector3 toLocation) {
        if (_body != null) {
            SpriteHelper.RotateToLocationTween(_body.transform, toLocation, 0.3f, 0.0f, RotateMode.Fast);
        }
        if (_shadow != null) {
            SpriteHelper.RotateToLocationTween(_shadow.transform, toLocation, 0.3f, 0.0f, RotateMode.Fast);
        }
    }

    private void MoveToLocation(Vector3 toLocation) {
        float distance = (toLocation - transform.position).magnitude;
        // Speed scales with distance. At the edge of a 250 radius the factor is 500 / 187.5, about
        // 2.67, and with Speed 400 that gives about 1067 units per second. The random factor then
        // varies it by up to 25 percent either way, and at half the distance the speed halves.
        float distanceToMove = (((distance* 2.0f) / (DetectionRadius * 0.75f)) * Speed) * UnityEngine.Random.Range(0.75f, 1.25f);

        Vector3 direction = (toLocation - this.transform.position).normalized * distanceToMove;
        _rigidBody.velocity = (Vector2)direction;

        _LastMoveTime = Time.time;
        _moveRate = MoveRate;
    }

    private void MoveStop() {
        // Velocity is written only when the hunter is moving.
        if (_rigidBody.velocity.magnitude > 0.0f) {
            _rigidBody.velocity = new Vector3(0.0f, 0.0f, 0.0f);
        }

        _LastMoveTime = 0.0f;
        _moveRate = MoveRate;
    }

    void OnTakeDamage() {
        // Hits during launch or explosion skip the hit animation.
        if ( this.IsInMotion == false )
        {
            return;
        }

        // Launches hit animation
        _animator.SetTrigger("HunterHit");
    }

    void OnDestroyed() {
		HSGlobals.GameGlobals.gameEvent.SendEnemyDestroyedEvent(transform.position, EntityType.Hunter);
        Explode(HunterExplosionType.Destroyed);
    }
    #endregion
    #endregion
}
