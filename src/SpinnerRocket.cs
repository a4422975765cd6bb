/*
 * Flies a hazard straight across the play area at one random height, from one horizontal side to
 * the other, and destroys it when the crossing ends. Run chooses the start and end points
 * according to _launchType, flips the sprite and its shadow to face the travel direction, plays a
 * warning sound and starts a linear DOTween move. Run relies on the components and camera that
 * Awake caches, so it has to come after Awake.
 */
using UnityEngine;
using HyperSentinel.Mixer;

using System;
using DG.Tweening;


[RequireComponent(typeof(SpriteRenderer))]
public class SpinnerRocket : MonoBehaviour, ISpawnable, IMixerTaggable
{
	public HSGlobals.GameGlobals.EnemySpeeds _attackSpeed = HSGlobals.GameGlobals.EnemySpeeds.Hyper;
	public SpinnerRocket.LaunchType _launchType;

	/// <summary>
	/// World units added past the world bounds, so the rocket starts and ends beyond them instead
	/// of at them.
	/// </summary>
	const float BoundsOffset = 150f;

	private EnemyShadow _shadow;
	private SoundFxPlayer _soundPlayer;
	private SpriteRenderer _spriteRenderer;
	private UnityEngine.Camera _gameCamera;
	private Vector2 _targetPosition = new Vector2(0,0);

	public MixerPlayerStat PlayerStat {
		get;
		set;
	}

	/// <summary>
	/// Reports the object as free for reuse while it is inactive.
	/// </summary>
	public bool IsAvailable {
		get {
			return !gameObject.activeSelf;
		}
	}

	public enum LaunchType
	{
		CarrierRelative,
		SentinelRelative
	}

	private void LaunchCarrierRelative() 
	{
		float startPosition = 0f;
		float targetPosition = 0f;

		float startHeight = 0f;
		float targetHeight = 0f;

		// Integer Range excludes its upper bound, so this is 0 or 1 with even odds: 0 flies left
		// to right, 1 flies right to left.
		int sideToAttack = UnityEngine.Random.Range(0, 2);

		if (sideToAttack == 0) {
			startPosition = GameWorld.instance.minBounds.x - SpinnerRocket.BoundsOffset;
			targetPosition = GameWorld.instance.maxBounds.x + SpinnerRocket.BoundsOffset; 

			this._spriteRenderer.flipX = false;
			this._shadow.flipX = false;

		}else {
			startPosition = GameWorld.instance.maxBounds.x + SpinnerRocket.BoundsOffset;
			targetPosition = GameWorld.instance.minBounds.x - SpinnerRocket.BoundsOffset; 

			this._spriteRenderer.flipX = true;
			this._shadow.flipX = true;


		}

		// Float Range includes both ends; the target keeps the same height, so the path is
		// horizontal.
		startHeight = UnityEngine.Random.Range(GameWorld.instance.minBounds.y, GameWorld.instance.maxBounds.y);
		targetHeight = startHeight;

		this.transform.position = new Vector3 (startPosition, startHeight, 0f);
		this._targetPosition = new Vector3 (targetPosition, targetHeight, 0f);
	}

	private void LaunchSentinelRelative() {
		// orthographicSize is half the visible height; e.g. size 5 with aspect 1.6 gives a height
		// of 10 and a width of 16, so the rocket starts 8 units left or right of the camera x, at
		// the visible edge.
		float viewPortHeight = this._gameCamera.orthographicSize * 2.0f;
		float viewPortWidth = viewPortHeight * _gameCamera.aspect;

		float startPosition = 0f;
		float targetPosition = 0f;

		float startHeight = 0f;
		float targetHeight = 0f;

		int sideToAttack = UnityEngine.Random.Range(0, 2);

		// Left to Right
		if (sideToAttack == 0) {
			startPosition = this._gameCamera.transform.position.x - (viewPortWidth * 0.5f);
			targetPosition = GameWorld.instance.maxBounds.x + SpinnerRocket.BoundsOffset;

			this._spriteRenderer.flipX = false;
			this._shadow.flipX = false;

		} else { // Right to Left
			startPosition = this._gameCamera.transform.position.x + (viewPortWidth * 0.5f);
			targetPosition = GameWorld.instance.minBounds.x - SpinnerRocket.BoundsOffset;

			this._spriteRenderer.flipX = true;
			this._shadow.flipX = true;


		}

		startHeight = UnityEngine.Random.Range(GameWorld.instance.minBounds.y, GameWorld.instance.maxBounds.y);
		targetHeight = startHeight;

		this.transform.position = new Vector3 (startPosition, startHeight, 0f);
		this._targetPosition = new Vector3 (targetPosition, targetHeight, 0f);


	}

	public void Run()
	{
		switch (this._launchType) {
			case LaunchType.CarrierRelative:
				LaunchCarrierRelative ();
				break;

			case LaunchType.SentinelRelative:
				LaunchSentinelRelative ();
				break;
		}

		this._soundPlayer.Play("EnemyWarning", 0f);
        StartMove();
	}

	void Awake()
	{
		this._soundPlayer = AudioUtils.GetSoundFxPlayer();
		this._spriteRenderer = this.GetComponent<SpriteRenderer>();
		this._shadow = this.GetComponentInChildren<EnemyShadow>();

		this._gameCamera = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<UnityEngine.Camera>();
	}

    void StartMove ()
    {
		// Linear easing keeps the speed constant over a duration derived from the world width;
		// when the move completes, the whole GameObject is destroyed.
		transform.DOMove(_targetPosition, HSGlobals.GameGlobals.ToDurationSpeed(GameWorld.instance.width, this._attackSpeed)).SetEase(Ease.Linear).OnComplete(
            () =>
            {
                Destroy(this.gameObject);
            });
    }
}
