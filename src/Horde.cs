/*
 * Drives a pooled enemy that crosses the play area horizontally at a random height and one of
 * several random speeds. Run picks one of two launch patterns. One starts just beyond a randomly
 * chosen side of the world bounds. The other starts a full camera width from the camera on the
 * side set by the sentinel's direction. Both face the sprite, shadow and headlights toward travel,
 * fade and scale the sprite in, then tween linearly past the far bound. The sprite then fades out
 * and the object returns to the pool 1.25 seconds later. Destruction raises an event, scores, may
 * feed the multiplier, may drop a smart bomb and then resets for the pool.
 */
using UnityEngine;
using System;
using System.Collections;
using DG.Tweening;
using HyperSentinel.Mixer;

[RequireComponent(typeof(SpriteRenderer))]
public class Horde : MonoBehaviour, IPoolableGameObject, IMixerTaggable {
    public enum LaunchType {
        CarrierRelative,
        SentinelRelative,
    }

    #region Properties
    /// <summary>
    /// Selects which launch method Run calls.
    /// </summary>
    public LaunchType _launchType = LaunchType.CarrierRelative;
    public int _HitScore = 1;
    public EnemyExplosion.EnemyExplosionTypes _ExplosionType = EnemyExplosion.EnemyExplosionTypes.PurpleBlast;
    /// <summary>
    /// Distance past the world's horizontal bounds at which carrier launches start and every launch
    /// ends, so the path begins or ends outside the play area.
    /// </summary>
    private const float BoundsOffset = 150.0f;
    #endregion

    #region Public Properties
    public MixerPlayerStat PlayerStat { get; set; }
    #endregion

    #region Instance Objects
    private SoundFxPlayer _soundPlayer;
	private SpriteRenderer _spriteRenderer;
    private Collider2D _collider;
	private Armour _armour;
	private GameplayManager _gameplayManager;

    private EnemyShadow _shadow;
    private Light[] _headlights = null;

    private Vector2 _targetPosition = new Vector2(0.0f, 0.0f);
    private HSGlobals.GameGlobals.EnemySpeeds _attackSpeed = HSGlobals.GameGlobals.EnemySpeeds.Fast;
    private Tweener _moveTween;
    private Camera _gameCamera;
    #endregion

    #region IPoolableGameObject Properties and Methods
    /// <summary>
    /// An instance counts as free for the pool whenever its GameObject is inactive, the state
    /// ResetForPool leaves it in.
    /// </summary>
    public bool IsAvailable {
        get {
            return !gameObject.activeSelf;
        }
    }

    /// <summary>
    /// Restores armour, kills the movement tween and any tweens targeting the sprite, then
    /// deactivates the object so the pool sees it as available.
    /// </summary>
    public void ResetForPool() {
		_armour.Reset();
        if (_moveTween != null){
            _moveTween.Kill(transform);
        }

        // kill any pending tweens on the visual
        if ( _spriteRenderer != null )
        {
            _spriteRenderer.DOKill();
        }

        gameObject.SetActive(false);
    }

    public void RetrieveFromPool() {
		_armour.Reset();

        gameObject.SetActive(true);
        // The sprite starts fully transparent at zero scale, which the fade-and-scale in either
        // launch method grows from.
        SpriteHelper.SetAlpha(_spriteRenderer, 0.0f, true);

        _spriteRenderer.gameObject.transform.localScale = new Vector3(0.0f, 0.0f, 0.0f);

        // The collider is optional; when present it is switched back on for the new run.
        if (_collider != null) {
            _collider.enabled = true;
        }
    }
    #endregion

    #region Methods
    private void LaunchCarrierRelative() {
        float readyX = 0.0f;
        float readyY = 0.0f;
        float targetX = 0.0f;
        float targetY = 0.0f;

        // A coin flip picks the side: 0 starts left and travels right, 1 starts right and travels
        // left.
        var direction = UnityEngine.Random.Range(0, 2);
        if (direction == 0) {
            readyX = GameWorld.instance.minBounds.x - BoundsOffset;
            targetX = GameWorld.instance.maxBounds.x + BoundsOffset;

            // Flips only when facing the wrong way. Headlights sit 35 percent of the sprite width
            // ahead of centre, so a 100-unit-wide sprite puts them at x = 35 facing right and x =
            // -35 facing left.
            if (_spriteRenderer.flipX) {
                _spriteRenderer.flipX = false;
                _shadow.flipX = false;
                foreach (var headLight in _headlights) {
                    var position = headLight.transform.localPosition;
                    headLight.transform.localPosition = new Vector3(_spriteRenderer.bounds.size.x * 0.35f, position.y, position.z);
                }
            }
        }
        else {
            readyX = GameWorld.instance.maxBounds.x + BoundsOffset;
            targetX = GameWorld.instance.minBounds.x - BoundsOffset;

            if (_spriteRenderer.flipX == false) {
                _spriteRenderer.flipX = true;
                _shadow.flipX = true;
                foreach (var headLight in _headlights) {
                    var position = headLight.transform.localPosition;
                    headLight.transform.localPosition = new Vector3(-(_spriteRenderer.bounds.size.x * 0.35f), position.y, position.z);
                }
            }
        }

        // Float Range can return any height inside the world's vertical bounds; reusing it for the
        // target keeps the path horizontal.
        readyY = UnityEngine.Random.Range(GameWorld.instance.minBounds.y, GameWorld.instance.maxBounds.y);
        targetY = readyY;

        transform.position = new Vector3(readyX, readyY, 0.0f);
        _targetPosition = new Vector3(targetX, targetY, 0.0f);
        _attackSpeed = HSGlobals.GameGlobals.EnemySpeeds.Fast;

        // Integer Range(0, 4) yields 0 to 3, so each of four speeds is equally likely and the Fast
        // assignment above is only a default.
        switch (UnityEngine.Random.Range(0, 4)) {
            case 0: _attackSpeed = HSGlobals.GameGlobals.EnemySpeeds.MediumSlow; break;
            case 1: _attackSpeed = HSGlobals.GameGlobals.EnemySpeeds.Medium; break;
            case 2: _attackSpeed = HSGlobals.GameGlobals.EnemySpeeds.Fast; break;
            case 3: _attackSpeed = HSGlobals.GameGlobals.EnemySpeeds.Rapid; break;
        }

        SpriteHelper.AnimateFadeAndScale(_spriteRenderer, 1.0f, true, 1.0f);
        StartMove();
    }

    private void LaunchSentinelRelative() {
        // With no sentinel instance the horde is neither placed nor moved and stays as retrieved.
        if (!SentinelMotion.instance) {
            return;
        }

        // Get canvas dimensions from camera.
        float fOrthoHeight = _gameCamera.orthographicSize * 2.0f;
        // Camera height is twice the orthographic size and width is height times aspect; with size
        // 300 and aspect 1.5 the width is 900. Starting a full width from the camera centre puts
        // the horde half a screen beyond the visible edge.
        float fOrthoWidth = fOrthoHeight * _gameCamera.aspect;

        float readyX = 0.0f;
        float readyY = 0.0f;
        float targetX = 0.0f;
        float targetY = 0.0f;

        if (SentinelMotion.instance.CurrentDirection == SentinelMotion.Direction.Left) {
            readyX = _gameCamera.transform.position.x + fOrthoWidth;
            // Left-moving raiders go 150 units beyond the min bound, while right-moving ones go
            // 150 beyond the max bound.
            targetX = GameWorld.instance.minBounds.x - BoundsOffset;
            _spriteRenderer.flipX = true;

            _shadow.flipX = true;
            foreach (var headLight in _headlights)
            {
                var position = headLight.transform.localPosition;
                headLight.transform.localPosition = new Vector3(-_spriteRenderer.bounds.size.x * 0.35f, position.y, position.z);
            }
        } else {
            readyX = _gameCamera.transform.position.x - fOrthoWidth;
            targetX = GameWorld.instance.maxBounds.x + BoundsOffset;
            _spriteRenderer.flipX = false;
            
            _shadow.flipX = false;
            foreach (var headLight in _headlights) {
                var position = headLight.transform.localPosition;
                headLight.transform.localPosition = new Vector3(_spriteRenderer.bounds.size.x * 0.35f, position.y, position.z);
            }
        }

        readyY = UnityEngine.Random.Range(GameWorld.instance.minBounds.y, GameWorld.instance.maxBounds.y);
        targetY = readyY;

        transform.position = new Vector3(readyX, readyY, 0.0f);
        _targetPosition = new Vector3(targetX, targetY, 0.0f);

        // Add slightly more difficulty here to increase chances of running into us
        _attackSpeed = HSGlobals.GameGlobals.EnemySpeeds.Fast;
        // Leaves out MediumSlow compared with the carrier launch, giving three equally likely
        // speeds.
        switch (UnityEngine.Random.Range(0, 3)) {
            case 0: _attackSpeed = HSGlobals.GameGlobals.EnemySpeeds.Medium; break;
            case 1: _attackSpeed = HSGlobals.GameGlobals.EnemySpeeds.Fast; break;
            case 2: _attackSpeed = HSGlobals.GameGlobals.EnemySpeeds.Rapid; break;
        }

        SpriteHelper.AnimateFadeAndScale(_spriteRenderer, 1.0f, true, 1.0f);
        StartMove();
    }
    #endregion

    #region Public Methods
    public void Run() {
        switch (_launchType) {
            case LaunchType.CarrierRelative:    LaunchCarrierRelative(); break;
            case LaunchType.SentinelRelative:   LaunchSentinelRelative(); break;
        }
    }
    #endregion

    #region Event Methods
    #region Unity MonoBehaviour Methods
    void Awake() {
        // Needs an object tagged MainCamera with a Camera; only the sentinel-relative launch reads
        // it.
        _gameCamera = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();
        _soundPlayer = AudioUtils.GetSoundFxPlayer();
        _spriteRenderer = GetComponent<SpriteRenderer>();
		_shadow = GetComponentInChildren<EnemyShadow>();
        _headlights = GetComponentsInChildren<Light>();
		_armour = GetComponent<Armour>();
        _collider = GetComponent<Collider2D>();

		GameObject gameObject = GameObject.FindGameObjectWithTag(HSGlobals.GameGlobals.GameObjectTags.Game);
		if (gameObject != null) {
			_gameplayManager = gameObject.GetComponent<GameplayManager>();
		}
    }

	void OnDestroyed() {
		// The event and explosion use the transform while it still holds the death position,
		// before ResetForPool deactivates the object.
		HSGlobals.GameGlobals.gameEvent.SendEnemyDestroyedEvent(transform.position, EntityType.Horde);
		
		EnemyExplosion.Create(transform, _ExplosionType);
        _soundPlayer.Play("Explosion8");
		if (ScoreHandler.instance != null) ScoreHandler.instance.UpdateScore(_HitScore);

		// In surge mode a kill counts as two targets toward the multiplier, but only while a
		// MultiplierHandler instance exists.
		if (_gameplayManager.IsSurgeMode) {
            if (MultiplierHandler.instance != null) {
                PlayerSettingManager.Instance.Player(HSGlobals.GameGlobals.PlayerNumber).CurrentMultiplier.TargetDestroyed(2);
            }
		}

		DropSmartBomb();

        ResetForPool();
	}

	void DropSmartBomb() {
        // Smart bombs are considered only in the Targets state and never in surge mode.
        if (_gameplayManager.CurrentState != GameplayManager.GameplayState.Targets) {
			return;
		}

		if (_gameplayManager.IsSurgeMode) {
			return;
		}
		
        bool didDrop = false;
        if (PlayerSettingManager.Instance.Player(HSGlobals.GameGlobals.PlayerNumber).CurrentEnergy <= HSGlobals.GameGlobals.LowLevel) {
            // At or below the low energy level, Range(0, 2) gives a 50 percent chance of a drop.
            didDrop = (UnityEngine.Random.Range(0,2) == 0);
        } else {
            didDrop = (UnityEngine.Random.Range(0,2) == 4);
        }
        
		if (didDrop) {
			PowerUpManager.instance.DropSmartBomb(gameObject);
		}
	}
    #endregion

    private void StartMove() {
        // Duration comes from the world width and the chosen speed, not from the start-to-target
        // distance, so every crossing at one speed takes the same time. On arrival the sprite
        // fades out over 1 second, and the pool reset follows at 1.25 seconds, after that fade.
        _moveTween = transform.DOMove((Vector3)_targetPosition, HSGlobals.GameGlobals.ToDurationSpeed(GameWorld.instance.width, _attackSpeed)).SetEase(Ease.Linear).OnComplete(() => {
            SpriteHelper.AnimateFadeAndScale(_spriteRenderer, 1.0f, false, 1.0f);
            StartCoroutine(Teardown(1.25f));
        });
    }

    private IEnumerator Teardown(float delaySeconds) {
        yield return new WaitForSeconds(delaySeconds);
        ResetForPool();
    }
    #endregion
}
