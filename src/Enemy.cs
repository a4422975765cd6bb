/*
 * Moves each enemy in its formation's local space toward formationTargetPosition, which Formation
 * rewrites as patterns change. Each enemy faces the side its formation is heading to and fires a
 * pooled laser horizontally when the sentinel is near and in front of it. OnTakeDamage plays a hit
 * flash and a spin, and OnDestroyed explodes the enemy with scoring. Formation.Explode calls
 * Explode(false) to remove enemies without scoring.
 */
using UnityEngine;
using DG.Tweening;

public class Enemy : MonoBehaviour
{
	/// <summary>
	/// Compared against transform.localPosition, so this position is relative to the parent
	/// formation.
	/// </summary>
	public Vector2 formationTargetPosition { get; set; }
		
	public int _HitScore;
	public float _fireRate = 0.25f;
	public float _detectionRadius = 50.0f;
	public float _FormationSpeed = 500.0f;

	public EnemyExplosion.EnemyExplosionTypes _ExplosionType;

	private SoundFxPlayer _soundPlayer;

	private SpriteRenderer _bodyRenderer;
	private SpriteRenderer _shadowRenderer;
	private Animator _animator;
	private Light[] _headlights;
	private GameplayManager _gameplayManager;

	private PoolBuilder _lazerPool;

	private bool _isRotating;
	private float _LastFireTime;

	/// <summary>
	/// A value of zero means the enemy has never fired, so the first shot is immediate; after that,
	/// more than _fireRate seconds (0.25 by default) must pass.
	/// </summary>
	private bool HasLastFireTimeElapsed {
		get {
			if (_LastFireTime == 0.0f)
			{
				return true;
			}
			if (Time.time - _LastFireTime > _fireRate)
			{
				return true;
			}
			return false;
		}
	}

	/// <summary>
	/// True only when the sentinel is within _detectionRadius and on the side the body faces; a
	/// flipped body faces negative x.
	/// </summary>
	private bool IsInDetectionRadius
	{
		get
		{
			if (_bodyRenderer == null || SentinelRender.instance == null)
			{
				return false;
			}

			bool result = false;
			if (SpriteHelper.DistanceToLocation(_bodyRenderer.transform, SentinelRender.instance.transform.position) < _detectionRadius )
			{
				if (_bodyRenderer.flipX)
				{
					result = SentinelRender.instance.transform.position.x < _bodyRenderer.transform.position.x;
				}
				else
				{
					result = SentinelRender.instance.transform.position.x > _bodyRenderer.transform.position.x;
				}
			}

			return result;
		}
	}

	/// <summary>
	/// A target with x below zero makes the enemy face left, and any other target makes it face
	/// right. Renderers and headlights change only when the facing actually flips.
	/// </summary>
	public void CheckDirection( Vector2 ownerFormationEndPosition )
	{
		if (ownerFormationEndPosition.x < 0)
		{
			if (!_bodyRenderer.flipX)
			{
				_bodyRenderer.flipX = true;
				_shadowRenderer.flipX = true;
				
				foreach (var headlight in _headlights)
				{
					headlight.transform.localRotation = Quaternion.Euler(0,-90.0f, 0 ); // Rotate 180 degrees when flipped
				}
			}
		}
		else
		{
			if (_bodyRenderer.flipX)
			{
				_bodyRenderer.flipX = false;
				_shadowRenderer.flipX = false;

				foreach (var headlight in _headlights)
				{
					headlight.transform.localRotation = Quaternion.Euler(0,90.0f, 0 );
				}
			}
		}
	}

	// Explode
	public void Explode( bool updateScore )
	{
		EnemyExplosion.Create(transform, _ExplosionType);

		_soundPlayer.Play( "Explosion8", 0 );

		// Add Points to score
		if( updateScore ) {
			if (ScoreHandler.instance != null) {
				ScoreHandler.instance.UpdateScore ( _HitScore, false );
			}
			if (_gameplayManager.IsSurgeMode && MultiplierHandler.instance != null)
			{
				// The multiplier is credited only in surge mode.
				PlayerSettingManager.Instance.Player(HSGlobals.GameGlobals.PlayerNumber).CurrentMultiplier.TargetDestroyed(2);
			}
		}

		// War Damage
		Explodable explosiveComponent = null;
		if( _bodyRenderer != null ) {
			// War damage is shown only when the Body child carries an Explodable component.
			explosiveComponent = _bodyRenderer.transform.GetComponent<Explodable>();
		}
		if (explosiveComponent != null)
		{
			explosiveComponent.explode(true, true);
		}

		// Destroy this enemy
		Destroy( this.gameObject );
	}

	private void Awake()
	{
		// Grab Child Elements
		foreach (Transform child in this.transform)
		{
			if (child.name == "Body")
			{
				_bodyRenderer = child.gameObject.GetComponent<SpriteRenderer>();
			}
			if ( child.name == "Shadow" )
			{
				_shadowRenderer = child.gameObject.GetComponent<SpriteRenderer>();
			}
		}

		GameObject gameGameObject = GameObject.FindGameObjectWithTag( HSGlobals.GameGlobals.GameObjectTags.Game );
		if( gameGameObject != null ) {
			_gameplayManager = gameGameObject.GetComponent<GameplayManager>();
		}

		_soundPlayer = AudioUtils.GetSoundFxPlayer();
		var scoreHandler = ScoreHandler.instance;
		var mutliplierHandler = MultiplierHandler.instance;
		var sentinelRender = SentinelRender.instance;
		_animator = GetComponent<Animator>();
		_headlights = GetComponentsInChildren<Light>();
		_lazerPool = GetComponent<PoolBuilder>();
	}

	/// <summary>
	/// _isRotating stops spins from stacking. Each hit still triggers the flash, but a new 360
	/// degree spin over 0.5 seconds starts only after the previous body tween completes.
	/// </summary>
	private void OnTakeDamage()
	{
		// Animate Hit
		_animator.SetTrigger("HitFlash");

		if( _isRotating ) {
			return;
		}

		_shadowRenderer.transform.DOLocalRotate(new Vector3(0,0,360), 0.5f, RotateMode.LocalAxisAdd);
		_bodyRenderer.transform.DOLocalRotate(new Vector3(0,0,360), 0.5f, RotateMode.LocalAxisAdd).OnComplete(() => _isRotating = false);
		_isRotating = true;
	}

	private void OnDestroyed()
	{
		Explode(true);
	}

	/// <summary>
	/// The step is speed times smoothDeltaTime, capped at the remaining distance so the enemy never
	/// overshoots. At 500 units per second and a 0.02 s frame it moves 10 units, or only 4 if 4
	/// remain.
	/// </summary>
	private void Update()
	{
		Vector2 enemyPosition = transform.localPosition;

		// Move towards the target
		Vector2 offset = formationTargetPosition - (Vector2)transform.localPosition;
		float distanceToMove = offset.magnitude;

		float distanceToMoveThisFrame = _FormationSpeed * Time.smoothDeltaTime;
		distanceToMoveThisFrame = Mathf.Min(distanceToMoveThisFrame, distanceToMove);
		enemyPosition += offset.normalized * distanceToMoveThisFrame;

		transform.localPosition = enemyPosition;
		// Fire always has to be the last operation in the Update()
		if (HasLastFireTimeElapsed && IsInDetectionRadius) {
			Fire ();
		}
	}

	/// <summary>
	/// Returns without firing when there is no pool, its size is zero or every laser is in use; in
	/// that case _LastFireTime is not updated.
	/// </summary>
	private void Fire()
	{
		if (_lazerPool == null)
		{
			return;
		}
		if (_lazerPool._poolSize == 0)
		{
			return;
		}
		if (!_lazerPool.IsAnyAvailable)
		{
			return;
		}

		_LastFireTime = Time.time;
		var lazerGo = _lazerPool.GetObjectFromPool();

		if (lazerGo != null)
		{
			var enemyFire = lazerGo.GetComponent<EnemyFire>();
			if (enemyFire != null)
			{
				var yPosition = this.transform.position.y;
				var xPosition = this.transform.position.x;
	
				var zPosition = transform.position.z;
	
				if (_bodyRenderer.flipX)
				{
					// The laser spawns just past the body's half-width plus 2 units, on the side
					// the enemy faces.
					xPosition -= (_bodyRenderer.bounds.extents.x+2.0f);
				}
				else
				{
					xPosition += (_bodyRenderer.bounds.extents.x+2.0f);
				}
	
				var enemyFirePosition = new Vector3(xPosition, yPosition, zPosition);
				lazerGo.transform.position = enemyFirePosition;
				_soundPlayer.Play("Lazer3", 0.0f);

				Vector3 targetDirection;
				if (_bodyRenderer.flipX)
				{
					targetDirection = new Vector3(-1.0f,0.0f);
				}
				else
				{
					targetDirection = new Vector3(1.0f, 0.0f);
				}

				enemyFire.Fire(targetDirection);
			}
		}
	}
}
