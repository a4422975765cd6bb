/*
 * Flies the sentinel. Each frame it reads SentinelActions, fires, starts flips and picks a target
 * speed; each physics step it advances pitch and roll and writes the Rigidbody2D velocity. Pitch
 * encodes facing: 0 is right and 180 is left. A flip sweeps pitch between the two, and horizontal
 * speed is scaled by the cosine of pitch, so the ship slows through zero and reverses mid-flip.
 * Horizontal speed eases toward the target, while vertical speed follows input directly. At the
 * level edges the ship either wraps around or flips back, depending on GameWorld.
 */
using UnityEngine;
using System.Collections;
using HSGlobals;
using DG.Tweening;

public class SentinelMotion : MonoBehaviour
{
	public enum Direction
	{
		Right,
		Left
	}


	Rigidbody2D		_rigidBody;
	GameplayManager	_gameplayManager;
	SentinelActions _sentinelActions;
	SentinelWarp	_sentinelWarp;
	EngineBoostFX	_engineBoostFX;
	WeaponControl	_weaponControl;
	SpriteRenderer	_thrusterRenderer;
	PoolBuilder		_thrustPooler;
	BoundaryChevron	_leftBoundary;
	BoundaryChevron	_rightBoundary;
	SoundFxPlayer	_soundPlayer;

	public Swirl	_FlipSwirl;
	public Swirl	_DodgeSwirl;

	/// <summary>
	/// Also the floor for horizontal speed unless the sentinel is stopped; _BoostSpeed is the
	/// ceiling.
	/// </summary>
	public float	_StandardSpeed = 150.0f;
	public float	_BoostSpeed = 550.0f;
	/// <summary>
	/// This is below the _StandardSpeed floor, so during a flip speed only decays toward
	/// _StandardSpeed.
	/// </summary>
	public float	_FlipSpeed = 75.0f;
	public float	_WarpSpeed = 400.0f;
	public float	_Acceleration = 1250.0f;
	public float	_Deceleration = 500.0f;
	public float	_FlipDeceleration = 750.0f;
	/// <summary>
	/// Stick flips are ignored while the vertical input magnitude lies between this value and 1, so
	/// diagonal pushes only climb or dive.
	/// </summary>
	public float	_VerticalPushFlipSensitivity = 0.35f;
	public float	_FlipSensitivity = 0.9f;
	public float	_UpDownSensitivy = 0.1f;
	public float	_UpDownSpeed = 150.0f;
	/// <summary>
	/// At 250 degrees per second a 180-degree flip takes 0.72 seconds; at 720 degrees per second a
	/// full roll takes 0.5 seconds.
	/// </summary>
	public float	_PitchAnglePerSeconds = 250.0f;
	public float    _RollAnglePerSecond = 720.0f;

	// variables for flips, flight height etc
	public float	pitch {get;set;}
	public float	pitchSpeed {get;set;}
	public float	roll {get;set;}
	public float	rollSpeed {get;set;}
	public float	upDown {get;set;}
	public float	height {get;set;}
	public float	speed {get;set;}


	// computed properties
	public Direction CurrentDirection
	{
		get 
		{
			Direction direction;
			// Pitch 0 gives 1 (Right) and pitch 180 gives 0 (Left). The switch happens at pitch
			// 90, which counts as Left.
			float	angle = 1.0f - (pitch / 180.0f);

			if ( angle <= 0.5f )
			{
				direction = Direction.Left;
			}
			else
			{
				direction = Direction.Right;
			}

			return direction;
		}
	}
	/// <summary>
	/// While true, the horizontal target and the speed are forced to 0 instead of being held at the
	/// standard-speed floor.
	/// </summary>
	bool Stop {get;set;}

	/// <summary>
	/// Runs through StartCoroutine and holds Stop for duration seconds.
	/// </summary>
	public IEnumerator StopSentinel(float duration)
	{
		Stop = true;

		yield return new WaitForSeconds( duration );

		Stop = false;
	}

	public bool IsFlipping
	{
		// Relies on UpdatePitchAndRoll clamping pitch to exactly 0 or 180 when a flip ends.
		get	{ return !InLevelFlight; }
	}

	public bool IsRolling
	{
		get { return rollSpeed != 0.0f; }
	}

	public bool IsBoosting
	{
		// With the default values the threshold is 467.5, so only the boost target counts; warp
		// speed 400 does not.
		get { return _targetSpeed >= _BoostSpeed * 0.85; }
	}


	public bool InLevelFlight
	{
		get	{ return ( ( pitch == 0.0f ) || ( pitch == 180.0f ) ); }
	}


	float	_targetSpeed;


	/// <summary>
	/// Set in Awake, so it refers to the most recently awoken sentinel.
	/// </summary>
	public static SentinelMotion instance
	{ 
		get;
		set;
	}


	void Awake()
	{
		instance = this;

		_rigidBody = GetComponent<Rigidbody2D>();
		_sentinelActions = GetComponent<SentinelActions>();
		_sentinelWarp = GetComponent<SentinelWarp>();
		_engineBoostFX = GetComponentInChildren<EngineBoostFX>();
		_weaponControl = GetComponent<WeaponControl>();
		// The Thruster and ThrustPooler children must exist, because the Find results are used
		// without a null check.
		_thrusterRenderer = transform.Find( "Thruster" ).GetComponent<SpriteRenderer>();
		_thrustPooler = transform.Find( "ThrustPooler" ).GetComponent<PoolBuilder>();

		GameObject	game = GameObject.FindGameObjectWithTag( GameGlobals.GameObjectTags.Game );
		if ( game != null )
		{
			_gameplayManager = game.GetComponent<GameplayManager>();
		}

		// Boundaries are looked up by object name and may stay null.
		GameObject	leftBoundaryGameObject = GameObject.Find( "LevelBoundaryLeft" );
		if ( leftBoundaryGameObject != null )
		{
			_leftBoundary = leftBoundaryGameObject.transform.GetComponentInChildren<BoundaryChevron>();
		}

		GameObject	rightBoundaryGameObject = GameObject.Find( "LevelBoundaryRight" );
		if ( rightBoundaryGameObject != null )
		{
			_rightBoundary = rightBoundaryGameObject.transform.GetComponentInChildren<BoundaryChevron>();
		}

		_soundPlayer = AudioUtils.GetSoundFxPlayer();
	}

		
	// Use this for initialization
	void Start()
	{
		_targetSpeed = _StandardSpeed;

		pitch = 0.0f;
		pitchSpeed = 0.0f;

		roll = 0.0f;
		rollSpeed = 0.0f;

		height = 0.0f;

		speed = _StandardSpeed;
	}


	// convert left/right control to pitch speed
	public void TryFlip()
	{
		if ( IsFlipping )
		{
			return;
		}

		if ( _sentinelWarp.IsWarping )
		{
			return;
		}

		// IsFlipping has already returned for any other pitch, so exactly one branch runs. Facing
		// right, pitch rises to 180; facing left, it falls to 0.
		if ( pitch == 0.0f )
		{
			pitchSpeed = _PitchAnglePerSeconds;
		}
		else
		{
			if ( pitch == 180.0f )
			{
				pitchSpeed = -_PitchAnglePerSeconds;
			}
		}

		AnimateFlipSwirl( false );
	}

	public void TryRoll()
	{
		if ( IsFlipping )
		{
			return;
		}

		// Calling this mid-roll only resets the speed; roll keeps its current angle and ends when
		// it reaches 360.
		rollSpeed = _RollAnglePerSecond;

	}


	public void AnimateFlipSwirl( bool dodge = false )
	{
		if ( dodge )
		{
			PlayerSettingManager.Instance.Player( GameGlobals.PlayerNumber ).CurrentLevelAggregates.EnemiesDodged++;
		}

		// Each call creates a fresh swirl from the dodge or flip prefab. The copy destroys itself
		// when its tween completes.
		Swirl			swirlPrefab = dodge ? Instantiate( _DodgeSwirl ) : Instantiate( _FlipSwirl );
		if ( swirlPrefab == null )
		{
			return;
		}
		SpriteRenderer	swirl = swirlPrefab.GetComponent<SpriteRenderer>();

		swirl.transform.parent = transform;
		swirl.transform.localPosition = new Vector3( 0.0f, 0.0f, 0.0f );

		float			fadeSeconds = 0.5f;
		float			angle = 360;

		// The swirl turns one full circle against the facing direction, clockwise when facing
		// right, and fades out over the same half second.
		if ( CurrentDirection == Direction.Right )
		{
			angle = -360.0f;
		}
		else
		{
			angle = 360.0f;
		}

		Sequence 		swirlAnimator = DOTween.Sequence();
		swirlAnimator.Append ( swirl.DOFade( 0.0f, fadeSeconds ) );
		swirlAnimator.Insert( 0f, swirl.transform.DORotate( new Vector3( 0f, 0f, angle ), fadeSeconds, RotateMode.LocalAxisAdd ).SetEase( Ease.Linear ) );
		swirlAnimator.OnComplete( () =>
			{
				Destroy( swirl.gameObject );
			} );
		swirlAnimator.Play();

		if ( dodge )
		{
			_soundPlayer.Play( "FlipDodge" );
		}
	}


	void ProcessActions()
	{
		if ( _gameplayManager.IsPaused || GameGlobals.IsSystemPromptDisplayed )
		{
			return;
		}

		bool	thrusterEnable = true;

		if ( _sentinelActions.isFiring )
		{
			_weaponControl.Fire();
		}

		if ( !_sentinelWarp.IsWarping )
		{
			// Up to 225 units per second with the default values. During a warp, upDown keeps its
			// last value.
			upDown = _sentinelActions.moveVertical * _UpDownSpeed * 1.5f;
		}

		float	vertical = Mathf.Abs( _sentinelActions.moveVertical );

		// Example: facing right with the stick at (-0.95, 0.2), vertical is 0.2, below 0.35, and
		// horizontal is past -0.9, so the ship flips. At (-0.95, 0.5) it does not flip. Full
		// keyboard input gives exactly 1 and still flips.
		if ( vertical == 1.0f || vertical < _VerticalPushFlipSensitivity )
		{
			// horizontal control 
			if ( _sentinelActions.moveHorizontal < -_FlipSensitivity && pitch == 0.0f )
			{
				TryFlip();
			}

			if ( _sentinelActions.moveHorizontal > _FlipSensitivity && pitch == 180.0f )
			{
				TryFlip();
			}
		}

		UpdateTargetSpeed();

		if ( IsFlipping )
		{
			thrusterEnable = false;
		}

		if ( IsRolling )
		{
			thrusterEnable = false;
		}

		ThrusterEnable( thrusterEnable );
	}


	void UpdateTargetSpeed()
	{
		bool	done = false;

		// Cases are checked in priority order and the first match wins: warp-in, stop, boost in
		// level flight, flipping, then standard.
		if ( !done && _gameplayManager.CurrentState == GameplayManager.GameplayState.WarpIn )
		{
			_targetSpeed = _WarpSpeed;
			_engineBoostFX.boosting = false;
			done = true;
		}

		if ( !done && Stop  )
		{
			_targetSpeed = 0.0f;
			_engineBoostFX.boosting = false;
			done = true;
		}

		if ( !done && _sentinelActions.boost && InLevelFlight )
		{
			_targetSpeed = _BoostSpeed;
			_engineBoostFX.boosting = _sentinelActions.boost;
			done = true;
		}

		if ( !done && IsFlipping )
		{
			_targetSpeed = _FlipSpeed;
			_engineBoostFX.boosting = false;
			done = true;
		}

		if ( !done )
		{
			_targetSpeed = _StandardSpeed;
			_engineBoostFX.boosting = false;
			done = true;
		}
	}


	void CheckWorldBounds()
	{
		float	yPos = transform.position.y;

		if ( GameWorld.instance.UseWorldWrap )
		{
			// A wrap moves the ship to the opposite edge only while it is still heading outward,
			// so a ship already turning back is left alone.
			if ( transform.position.x < GameWorld.instance.minBounds.x )
			{
				if ( _rigidBody.velocity.x < 0.0f )
				{
					transform.position = new Vector3( GameWorld.instance.maxBounds.x, yPos );
				}
			}

			if ( transform.position.x > GameWorld.instance.maxBounds.x )
			{
				if ( _rigidBody.velocity.x > 0.0f )
				{
					transform.position = new Vector3( GameWorld.instance.minBounds.x, yPos );
				}
			}
		}
		else
		{
			// Without wrap, crossing an edge while heading outward flips the ship back and
			// animates that edge's chevron. TryFlip ignores repeat calls while the flip is under
			// way.
			if ( transform.position.x < GameWorld.instance.minBounds.x )
			{
				if ( _rigidBody.velocity.x < 0.0f )
				{
					TryFlip();
					_leftBoundary.Animate();
				}
			}
			if ( transform.position.x > GameWorld.instance.maxBounds.x )
			{
				if ( _rigidBody.velocity.x > 0.0f )
				{
					TryFlip();
					_rightBoundary.Animate();
				}
			}
		}
	}


	float CalculateHorizontalVelocity( float direction, float deltaTime )
	{
		// velocity here is a rate of speed change per second, not a velocity.
		float	deltaSpeed = _targetSpeed - speed;

		float velocity = 0.0f;

		// Below target, the rate equals the remaining gap capped at _Acceleration, so speed closes
		// a share of the gap each step. Going from 150 toward 550 with a 0.02 s step, the first
		// step gains 8. At or above target, speed falls at a fixed rate, faster while flipping.
		if ( deltaSpeed > 0.0f )
		{
			velocity = Mathf.Clamp( deltaSpeed, -_Acceleration, _Acceleration );
		}
		else
		{
			velocity = IsFlipping ? -_FlipDeceleration : -_Deceleration;;
		}

		speed += velocity * deltaTime;

		if ( Stop )
		{
			speed = 0.0f;
		}
		else
		{
			// The clamp keeps speed between standard and boost speed, so lower targets such as
			// flip speed end up at _StandardSpeed.
			speed = Mathf.Clamp( speed, _StandardSpeed, _BoostSpeed );
		}

		// direction is cos(pitch): 1 facing right, -1 facing left, and near 0 mid-flip.
		return speed * direction;
	}
	

	// calculations for flip and hover effect
	void UpdatePitchAndRoll(float deltaTime)
	{
		// Pitch is clamped to exactly 0 or 180 and its speed stopped, which ends the flip. Roll
		// resets to 0 once it passes 360. height then runs from 0 in level flight to 1 at pitch
		// 90.
		pitch += pitchSpeed * deltaTime;
		roll += rollSpeed * deltaTime;

		if ( pitch <= 0.0f )
		{
			pitch = 0.0f;
			pitchSpeed = 0.0f;
		}
		else
		{
			if ( pitch >= 180.0f )
			{
				pitch = 180.0f;
				pitchSpeed = 0.0f;
			}
		}

		if (roll >= 360.0f)
		{
			roll = 0.0f;
			rollSpeed = 0.0f;
		}

		// calculate the height offset
		height = Mathf.Sin( Mathf.Deg2Rad * pitch );
	}


	void UpdateMotion(float deltaTime)
	{
		// compute the new velocity
		Vector2	velocity = Vector2.zero;

		float	yPos = transform.position.y;

		// Vertical speed is zeroed only when it would carry the ship further past the top or
		// bottom bound, so moving back inside stays possible.
		if ( upDown < 0.0f )
		{
			if ( yPos <= GameWorld.instance.minBounds.y )
			{
				upDown = 0.0f;
			}
		}

		if ( upDown > 0.0f )
		{
			if ( yPos >= GameWorld.instance.maxBounds.y )
			{
				upDown = 0.0f;
			}
		}

		velocity.y = upDown;
		velocity.x = CalculateHorizontalVelocity(Mathf.Cos( Mathf.Deg2Rad * (pitch)), deltaTime );

		_rigidBody.velocity = velocity;
	}


	/// <summary>
	/// Input and effects run once per frame; pitch and velocity advance in FixedUpdate on the fixed
	/// time step.
	/// </summary>
	void Update()
	{
		ProcessActions();

		UpdateBoostTrail();

		CheckWorldBounds();
	}


	void FixedUpdate()
	{
		UpdatePitchAndRoll( Time.fixedDeltaTime );

		// Pitch and roll still advance when motion is not allowed, so flips finish even while the
		// body is not being driven.
		if ( _gameplayManager.IsSentinelMotionAllowed )
		{
			UpdateMotion( Time.fixedDeltaTime );
		}
	}


	void ThrusterEnable(bool enable)
	{
		if ( _thrusterRenderer == null )
		{
			return;
		}

		// Writes the renderer only when the value changes.
		if ( _thrusterRenderer.enabled != enable )
		{
			_thrusterRenderer.enabled = enable;
		}
	}


	void UpdateBoostTrail()
	{
		if ( IsFlipping )
		{
			return;
		}

		if ( !IsBoosting )
		{
			return;
		}

		// Random.Range with integers excludes 3, so a trail puff spawns on about one frame in
		// three while boosting.
		int random = Random.Range( 0, 3 );
		if ( random == 0 )
		{
			GameObject gameObject = _thrustPooler.GetObjectFromPool();
			if ( gameObject != null )
			{
				ThrustTrailFX	thrustTrailFX = gameObject.GetComponent<ThrustTrailFX>();
				if ( thrustTrailFX != null )
				{
					// Puffs appear 10 units behind the ship, at z -5.
					float offset = ( CurrentDirection == SentinelMotion.Direction.Right ? -10.0f : 10.0f );

					Vector3	position = new Vector3(this.gameObject.transform.position.x + offset, this.gameObject.transform.position.y, -5 );
					gameObject.transform.position = position;
					thrustTrailFX.Run();
				}
			}
		}
	}
}
