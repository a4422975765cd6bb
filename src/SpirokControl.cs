/*
 * Drives a three-phase boss. While its blade children survive, no guns are attached. Once every
 * blade is destroyed, its arms break off and two laser guns appear, and once body damage reaches
 * BeamStartDamagePercent during that laser phase, two beam guns are added as well. Start gives the
 * root Armour the summed hit counts of all armour in the hierarchy, and each blade or body hit
 * removes one from it, so the gauge spans every phase. Movement is a tween onto the centre line
 * followed by steering toward the player in FixedUpdate, and destruction runs a timed effects
 * coroutine before removing the whole object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using HyperSentinel.Controller;
using static HSGlobals.GameGlobals;
using HyperSentinel;

public class SpirokControl : MonoBehaviour
{
	/// <summary>
	/// Prefab cloned once at the very end of the destruction sequence, scaled by 2 and removed
	/// again 0.5 seconds later.
	/// </summary>
	public ExplosionEffect _destroyedExplosionBurst;
	/// <summary>
	/// Prefab cloned three times during the destruction sequence, each clone tinted, offset
	/// randomly and scaled from zero.
	/// </summary>
	public ExplosionEffect _destroyedExplosionCircleBlast;

	/// <summary>
	/// Prefab cloned twice when the laser phase starts; each clone is parented to the body so it
	/// turns with the spinning body.
	/// </summary>
	public GameObject LazerGunPrefab;

	/// <summary>
	/// Prefab cloned twice when the beam phase starts, parented to the body like the laser guns.
	/// </summary>
	public GameObject BeamGunPrefab;

	private Rigidbody2D _rigidBody;
	private GameObject	_spirokBody;
	private GameObject	_spirokShadow;
	private Armour      _armour;
    private SoundFxPlayer _soundPlayer;
    private EnemyGauge  _enemyGauge;
    private GameCamera _gameCamera;
	private GameplayManager _gameplayManager;

	private Tweener _bodyRotation;
	private Tweener _shadowRotation;

	private MoveState _currentMoveState;
	private EnemyState _currentEnemyState;

	/// <summary>
	/// Sum of _HitsToKill over every Armour returned by GetComponentsInChildren in Start; that call
	/// also returns the root's own Armour, so the root's starting value is included before it is
	/// overwritten with this sum.
	/// </summary>
	private int	TotalRequiredHits;

	/// <summary>
	/// Set from the number of SpirokBlade components in Start; each blade destruction decrements it
	/// and reaching zero starts the laser phase.
	/// </summary>
	private	int	BladeCount;

	/// <summary>
	/// Root armour damage percent at or above which a body hit during the laser phase switches to
	/// the beam phase.
	/// </summary>
	public float BeamStartDamagePercent = 80.0f;

	public float Speed = 50.0f;

	/// <summary>
	/// Every laser and beam gun created so far; beam guns are added beside the laser guns, which
	/// stay attached, and all are destroyed together in Explode.
	/// </summary>
	private List<GameObject> _attachedGuns = new List<GameObject>();

	enum MoveState
	{
		Stationary,
		MoveIntoView,
		TrackPlayer,
	}

	public enum EnemyState
	{
		Blades,
		Lazer,
		Beam
	}

	public	EnemyState CurrentEnemyState
	{
		get
		{
			return _currentEnemyState;
		}
	}

	/// <summary>
	/// Without an Armour the boss never reports itself destroyed; SpirokLazer.Update reads this to
	/// stop firing.
	/// </summary>
	public bool IsDestroyed
	{
		get {
			if ( HasArmour )
			{
				return _armour.destroyed;
			}
			return false;
		}
	}

	public bool HasArmour
	{
		get {
			// Unity's overloaded equality also makes a destroyed Armour compare equal to null
			// here.
			if ( _armour == null )
			{
				return false;
			}
			return true;
		}
	}

	public GameObject Body
	{
		get{ return _spirokBody; }
	}

	/// <summary>
	/// Body, shadow, gauge, game manager and camera are each looked up only if present, but
	/// StartRotation expects both body and shadow to have been found.
	/// </summary>
	void Awake()
	{
		Transform bodyTransform = transform.Find( "Body" );
		if ( bodyTransform != null )
		{
			_spirokBody = bodyTransform.gameObject;
		}

		Transform shadowTransform = transform.Find( "Shadow" );
		if ( shadowTransform != null )
		{
			_spirokShadow = shadowTransform.gameObject;
		}
        _soundPlayer = AudioUtils.GetSoundFxPlayer();
		_rigidBody = GetComponent<Rigidbody2D> ();
		_armour = GetComponent<Armour> ();
		_enemyGauge = GetComponent<EnemyGauge>();
		GameObject gameObject = GameObject.FindGameObjectWithTag( GameObjectTags.Game );
		if ( gameObject != null )
		{
			_gameplayManager = gameObject.GetComponent<GameplayManager>();
		}
		Camera sceneCamera = CameraHelper.GetSceneCamera();
		if ( sceneCamera != null )
		{
			_gameCamera = sceneCamera.GetComponent<GameCamera>();
		}
	}

	/// <summary>
	/// Start runs after every Awake, so all child armour exists when its hits are summed; the blade
	/// phase needs nothing beyond recording the state.
	/// </summary>
	void Start () 
	{
		SetNewEnemyState( EnemyState.Blades );

		GetChildHitLevels();

		_armour._HitsToKill = TotalRequiredHits;

		StartRotation( 2.0f );
	}

	/// <summary>
	/// Adds to TotalRequiredHits instead of resetting it, so calling it a second time would count
	/// every armour again.
	/// </summary>
	void GetChildHitLevels()
	{
		Armour[] armourObjects = GetComponentsInChildren<Armour>();
		foreach ( Armour armour in armourObjects )
		{
			TotalRequiredHits += armour._HitsToKill;
		}

		BladeCount = GetComponentsInChildren<SpirokBlade>().GetLength(0);
	}

	void Update () 
	{
		
	}

	/// <summary>
	/// Velocity is set only while tracking and only when the player's SentinelRender exists and is
	/// active; otherwise the last velocity is kept.
	/// </summary>
	void FixedUpdate()
	{
		if ( SentinelRender.instance == null )
		{
			return;
		}

		if ( !SentinelRender.instance.isActiveAndEnabled )
		{
			return;
		}

		if ( _currentMoveState == MoveState.TrackPlayer )
		{
			MoveToLocation( SentinelRender.instance.transform.position );
		}
	}

	/// <summary>
	/// Runs after the frame's movement so the gauge follows the boss's final position.
	/// </summary>
	void LateUpdate()
	{
		if ( _enemyGauge != null )
		{
			_enemyGauge.UpdatePosition( gameObject.transform.position );
		}
	}

	/// <summary>
	/// Until this is called the move state keeps its default, Stationary, so FixedUpdate does not
	/// steer the boss.
	/// </summary>
	public	void MoveIntoView()
	{
		SetNewMoveState( MoveState.MoveIntoView );
	}

	void SetNewMoveState( MoveState newState )
	{
		switch ( newState )
		{
		case MoveState.Stationary:
			{
				MoveStop();
				_currentMoveState = newState;
			}
			break;
		case MoveState.MoveIntoView:
			{
				MoveToCentreLine();
				_currentMoveState = newState;
			}
			break;
		// No movement starts here; FixedUpdate reads this state and steers every physics step.
		case MoveState.TrackPlayer:
			{
				_currentMoveState = newState;
			}
			break;
		}
	}

	/// <summary>
	/// Guns are added only on entry to a state; the laser case also activates the SpirokBody
	/// component on the body.
	/// </summary>
	void SetNewEnemyState( EnemyState newState )
	{
		switch ( newState )
		{
		case EnemyState.Blades:
			{
			}
			break;
		case EnemyState.Lazer:
			{
				AttachLazerGuns();
				_spirokBody.GetComponent<SpirokBody>().Activate();
			}
			break;
		case EnemyState.Beam:
			{
				AttachBeamGuns();
			}
			break;
		}

		_currentEnemyState = newState;
	}

	/// <summary>
	/// Only Y is tweened, to 0 over four seconds, leaving X alone; player tracking begins when the
	/// tween completes.
	/// </summary>
	void MoveToCentreLine()
	{
		transform.DOMoveY( 0.0f, 4.0f ).OnComplete(
			() =>
			{
			SetNewMoveState( MoveState.TrackPlayer );
			} );
	}

	/// <summary>
	/// Kills any running spin first so two loops never stack, then rotates body and shadow by -360
	/// degrees about local Z per cycle, endlessly and at constant speed; 2 seconds per cycle gives
	/// 180 degrees a second clockwise.
	/// </summary>
	void StartRotation( float durationPerCycle )
	{
		StopRotation();

		_bodyRotation = _spirokBody.transform.DOBlendableRotateBy( new Vector3( 0.0f,
			0.0f,
			-360.0f ), durationPerCycle, RotateMode.LocalAxisAdd ).SetEase ( Ease.Linear ).SetLoops(-1);
		_shadowRotation = _spirokShadow.transform.DOBlendableRotateBy( new Vector3( 0.0f,
			0.0f,
			-360.0f ), durationPerCycle, RotateMode.LocalAxisAdd ).SetEase ( Ease.Linear ).SetLoops(-1);
	}

	void StopRotation()
	{
		if ( _bodyRotation != null )
		{
			_bodyRotation.Kill();
		}
		if ( _shadowRotation != null )
		{
			_shadowRotation.Kill();
		}
	}

    /// <summary>
    /// Velocity is assigned directly, so the boss heads straight at the target at a constant speed.
    /// In the laser phase the speed is scaled by 1.25, so 50 becomes 62.5; the beam phase uses
    /// Speed again. When the target equals the position, the normalized vector is zero and the boss
    /// halts.
    /// </summary>
    void MoveToLocation(Vector3 toLocation)
    {
		float speed = Speed;
		if ( _currentEnemyState == EnemyState.Lazer )
		{
			speed = Speed * 1.25f;
		}
        Vector3 move = ( toLocation - transform.position ).normalized * speed;
        _rigidBody.velocity = move;
    }

    void MoveStop()
    {
		if ( _rigidBody.velocity.magnitude != 0.0f )
        {
            _rigidBody.velocity = new Vector3(0.0f, 0.0f, 0.0f);
            
        }
    }

	/// <summary>
	/// Blade hits cost the root armour one of its summed hits, so blade damage counts toward
	/// overall health before the gauge is refreshed.
	/// </summary>
	void OnBladeTakeDamage()
	{
		_armour.TakeDamage( 1 );
		if ( _enemyGauge != null )
		{
			Bounds bounds = new Bounds();
			bounds.size = new Vector3( 0,20 );
			_enemyGauge.Display( bounds, _armour.damagePercent );
		}
	}

	void OnBladeDestroyed()
	{
		BladeCount -= 1;
		// Only the exact step to zero starts the laser phase, so the arms break off and the guns
		// appear once.
		if ( BladeCount == 0 )
		{
			DestroyArms();
			_soundPlayer.Play("ExplosionLong", 0.0f );
			SetNewEnemyState( EnemyState.Lazer );
		}
	}

	void OnBodyTakeDamage()
	{
		_armour.TakeDamage( 1 );
		// The check runs only in the laser phase, so crossing the threshold during the blade phase
		// never skips ahead, and once in the beam phase it cannot fire again.
		if ( _currentEnemyState == EnemyState.Lazer
			&& _armour.damagePercent >= BeamStartDamagePercent )
		{
			SetNewEnemyState( EnemyState.Beam );
		}

		if ( _enemyGauge != null )
		{
			Bounds bounds = new Bounds();
			bounds.size = new Vector3( 0,20 );
			_enemyGauge.Display( bounds, _armour.damagePercent );
		}
	}

	/// <summary>
	/// Stops movement and starts the coroutine that ends by destroying this object; the target
	/// handler is told only during the boss battle state, while the enemy-destroyed event is always
	/// sent.
	/// </summary>
	void OnDestroyed()
	{
		SetNewMoveState( MoveState.Stationary );

        _soundPlayer.Play("ExplosionLong", 0.0f );

		StartCoroutine( Explode() );

		if ( _gameplayManager.CurrentState == GameplayManager.GameplayState.BossBattle
			&& TargetHandler.instance != null )
		{
			TargetHandler.instance.TargetDestroyed();
		}

		gameEvent.SendEnemyDestroyedEvent( transform.position, EntityType.SpirokControl );
	}

	/// <summary>
	/// Enables the ExplosionSpinOut components under the body; Destroy is deferred to the end of
	/// the frame, so removing the shadow's children inside the loop does not disturb the iteration.
	/// </summary>
	void DestroyArms()
	{
		ExplosionSpinOut[] _explodes = _spirokBody.GetComponentsInChildren<ExplosionSpinOut>();

		foreach ( ExplosionSpinOut _explode in _explodes )
		{
			_explode.enabled = true;
		}

		foreach ( Transform child in _spirokShadow.transform )
		{
			Destroy( child.gameObject );
		}
	}

	void AttachLazerGuns()
	{
		// Gun 0 goes to the right and gun 1 to the left, each moving out after two seconds; the
		// coroutines run on this object, so they stop if it is destroyed first.
		for ( int i=0; i<2; i++ )
		{
			GameObject gun = CreateLazerGun();

			SpirokLazer lazer = gun.GetComponent<SpirokLazer>();
			if ( lazer != null )
			{
				StartCoroutine( lazer.Activate( 2.0f, i == 0 ? SpirokLazer.SpirokLazerPosition.Right : SpirokLazer.SpirokLazerPosition.Left ) );
			}

			_attachedGuns.Add( gun );
		}
	}

	GameObject CreateLazerGun()
	{
		GameObject laserGun = (GameObject)Instantiate( LazerGunPrefab );
		laserGun.transform.SetParent( _spirokBody.transform );
		// Starts at the body's centre, one unit along Z; SpirokLazer.Activate later moves it out
		// to the body's edge.
		laserGun.transform.localPosition = new Vector3( 0.0f, 0.0f, 1.0f );
		return laserGun;
	}

	void AttachBeamGuns()
	{
		for ( int i=0; i<2; i++ )
		{
			GameObject gun = CreateBeamGun();

			SpirokBeamLazer lazer = gun.GetComponent<SpirokBeamLazer>();
			if ( lazer != null )
			{
				// Beam guns have no delay; gun 0 goes to the top edge and gun 1 to the bottom.
				StartCoroutine( lazer.Activate( 0.0f, i == 0 ? SpirokBeamLazer.SpirokBeamPosition.Top : SpirokBeamLazer.SpirokBeamPosition.Bottom ) );
			}

			_attachedGuns.Add( gun );
		}
	}

	GameObject CreateBeamGun()
	{
		GameObject beamGun = (GameObject)Instantiate( BeamGunPrefab );
		beamGun.transform.SetParent( _spirokBody.transform );
		beamGun.transform.localPosition = new Vector3( 0.0f, 0.0f, 1.0f );
		return beamGun;
	}

	/// <summary>
	/// The effects take about 1.05 seconds: three circle blasts 0.15 seconds apart, then eight
	/// ground explosions 0.075 seconds apart.
	/// </summary>
	IEnumerator Explode()
	{
		if ( _enemyGauge != null )
		{
			_enemyGauge.Destroy();
		}

		_attachedGuns.ForEach(delegate(GameObject gun)
		{
			Destroy( gun );
		});

		_soundPlayer.Play ( "Explosion3", 0.0f );

		if ( _gameCamera != null )
		{
			_gameCamera.Shake( 12.0f );
		}

		ControllerHelper.Base().VibrateStart( VibrateIntensity.Extreme );

		_spirokBody.GetComponent<SpirokBody>().WhiteOut();

		for ( int i=0; i<3; i++ )
		{
            AnimateExplosionCircle(Random.Range(1.75f, 2.75f));

			yield return new WaitForSeconds( 0.15f );
		}
				
		_soundPlayer.Play ( "Explosion3", 0.0f );


		SpriteRenderer renderer = _spirokBody.GetComponent<SpriteRenderer>();
		for ( int i=0; i<8; i++ )
		{
			// The integer overload excludes the upper bound, so the result is 0 to 3 and each case
			// is reachable.
			switch ( Random.Range( 0, 4 ) )
			{
			case 0:
				GroundExplosion.CreateExplosion( renderer, GroundExplosion.ParticleAnimationType.Fire, true, 1.0f );		
				break;
			case 1:
				GroundExplosion.CreateExplosion( renderer, GroundExplosion.ParticleAnimationType.Explosion, true, 1.0f );		
				break;
			case 2:
				GroundExplosion.CreateExplosion( renderer, GroundExplosion.ParticleAnimationType.Star4, true, 1.0f );		
				break;
			case 3:
				GroundExplosion.CreateExplosion( renderer, GroundExplosion.ParticleAnimationType.HunterHit, true, 1.0f );		
				break;
			};	

			yield return new WaitForSeconds( 0.075f );
		};

		PolygonCollider2D polyCollider = _spirokBody.transform.GetComponent<PolygonCollider2D>();
		// Breaking the body apart needs its PolygonCollider2D enabled first; without a collider
		// the Explodable is not used.
		if ( polyCollider != null )
		{
			polyCollider.enabled = true;
			Explodable exp = null;
			if ( _spirokBody != null )
			{
				exp = _spirokBody.transform.GetComponent<Explodable>();
			}
			if ( exp != null )
			{
				exp.explode( true, true );
			}
		}

		// The burst and circle clones are not parented to the boss and are removed by their own
		// delayed calls, so they outlive this object.
		CreateExplosionBurst();

        Destroy(gameObject);
	}

	void CreateExplosionBurst()
	{
		ExplosionEffect explosionObject = Instantiate(_destroyedExplosionBurst);
		explosionObject.transform.position = transform.position;
		explosionObject.SetScale(2.0f);
		explosionObject.Animate();

        DOVirtual.DelayedCall(0.5f, () =>
        {
            Destroy(explosionObject.gameObject);

        });
	}

	/// <summary>
	/// Scale comes from Explode as a random 1.75 to 2.75. The clone is placed within 30 units of
	/// the boss on each axis at z 1 and destroyed after 0.5 seconds.
	/// </summary>
	void AnimateExplosionCircle( float scale )
	{
		_soundPlayer.Play ( "Eliminated", 0.0f );

		ExplosionEffect explosionCircle = Instantiate(_destroyedExplosionCircleBlast);
		explosionCircle.transform.position = transform.position;
		float x = Random.Range(transform.position.x-30, transform.position.x+30);
		float y = Random.Range(transform.position.y-30, transform.position.y+30);
		explosionCircle.transform.position = new Vector3(x, y, 1);
		ExplosionCircleBlastAnimator animator = explosionCircle.GetComponent<ExplosionCircleBlastAnimator>();
		animator.CircleColour = ColourHelper.DyeBlueColour;
		animator.ScaleXDuration = 0.75f;
		animator.ScaleYDuration = 0.75f;		
		animator.ScaleXFrom = 0.0f;
		animator.ScaleYFrom = 0.0f;
		animator.ScaleXTo = scale;
		animator.ScaleYTo = scale;
		animator.Animate();

		DOVirtual.DelayedCall(0.5f, () =>
		{
            Destroy(explosionCircle.gameObject);
		});
	}
}
