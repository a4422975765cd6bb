/*
 * Runs a boss-style enemy as a small state machine driven by Update: once MoveIntoView is called
 * it slides to y = 0, then alternates between tracking the player and an attack phase of either
 * paired front lasers or two attached beams with a vertical sweep. Attack choice and rear fire
 * depend on the Armour damage percentage, which also drives smoke, the enemy gauge and boss-run
 * bonus drops. Timers share one scheme: a timestamp of 0 means "not started", and each
 * Has...Elapsed property compares Time.time against it. OnTakeDamage and OnDestroyed are not
 * called from within this class; OnDestroyed sets _isExploding, which freezes Update and runs the
 * Explode coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using static HSGlobals.GameGlobals;
using HyperSentinel.Controller;
using UnityEngine;

public class BlasteraxControl : MonoBehaviour
{
	/// <summary>
	/// Stationary is the default value, so a new instance does nothing in Update until MoveIntoView
	/// switches it to MoveIntoView.
	/// </summary>
	private enum MoveState
	{
		Stationary,
		MoveIntoView,
		TrackPlayer,
		Firing,
		Beam
	};

	private CurtainRender _curtainRender;

	/// <summary>
	/// Below this speed Update switches the trail renderers off; MoveToLocation switches them back
	/// on.
	/// </summary>
	private const float TrailEnableVelocityMagnitude = 60f;

    public ExplosionEffect DestroyedExplosionEffect;
    public ExplosionEffect DestroyedExplosionEffect2;

    public GameObject ExplosionStar4;

    public GameObject BeamPrefab;

    /// <summary>
    /// Beyond this distance from the player Update stops all movement and TrackPlayer does not
    /// start new moves.
    /// </summary>
    public float DetectionRadius = 300f;

	public float Speed = 250f;
	public float MoveTimer = 0.2f;
	/// <summary>
	/// Seconds spent in TrackPlayer, counted from entering it, before ChooseFireState picks an
	/// attack.
	/// </summary>
	public float MoveStateTimer = 4f;
	public float FireStateTimer = 2f;
    public float BeamStateTimer = 10f;

	public float FireRate = 0.5f;
	public float RearFireRate = 0.15f;
    public int HitScore = 2;
	public float SmokeDamagePercent = 75f;

	private GameObject _body;
	private GameObject _shadow;
	private Rigidbody2D _rigidBody;
	private SpriteRenderer _renderer;
	private Armour _armour;
	private SoundFxPlayer _soundPlayer;
	private EnemyGauge _enemyGauge;
	private _2dxFX_Color _colourMask;
	private GameplayManager _gameplayManager;
	private GameCamera _gameCamera;

    private PoolBuilder _frontLazerPool;
	private PoolBuilder _rearLazerPool;

    private ParticleSystem _smoke;

	private Tweener _rotateTweener;
    private Sequence _BeamMoveSequence;

    /// <summary>
    /// Beams are parented to this object so they ride along with the vertical crawl; RemoveBeams
    /// destroys them but does not clear the list.
    /// </summary>
    private List<GameObject> _attachedBeams = new List<GameObject>();

	private float _destinationX;
	private float _destinationY;
	private MoveState _currentMoveState;
    private bool _isBeamActive;

	private bool _allowRearFire;
    private bool _isExploding;

	/// <summary>
	/// Each timestamp uses 0 for "never set"; the properties below treat 0 differently depending on
	/// whether the action should start immediately or wait.
	/// </summary>
	private float _LastFireTime;
	private float _LastRearFireTime;
	private float _LastFireStateTime;
	private float _LastMoveStateTime;
	private float _LastMoveTime;

	/// <summary>
	/// True the first time (0 timestamp) so the first front volley fires at once, then at most once
	/// per FireRate seconds.
	/// </summary>
	private bool HasLastFireTimeElapsed
	{
		get
		{
			if (_LastFireTime == 0.0f)
				return true;

			if (Time.time - _LastFireTime > FireRate)
				return true;

			return false;
		}
	}

	private bool HasLastRearFireTimeElapsed
	{
		get
		{
			if (_LastRearFireTime == 0.0f)
				return true;

			if (Time.time - _LastRearFireTime > RearFireRate)
				return true;

			return false;
		}
	}

	/// <summary>
	/// Firing and Beam share _LastFireStateTime, so the limit is picked by the current state: with
	/// defaults 2 s for Firing and 10 s for Beam. Returns false while the timestamp is 0.
	/// </summary>
	private bool HasLastFireStateTimeElapsed
	{
		get
		{
			if (_LastFireStateTime == 0.0f)
				return false;

			float stateTime = (_currentMoveState == MoveState.Firing) ? FireStateTimer : BeamStateTimer;

			if (Time.time - _LastFireStateTime > stateTime)
				return true;

			return false;
		}
	}

	/// <summary>
	/// Measured from the moment SetNewMoveState entered TrackPlayer; false until that has happened
	/// once.
	/// </summary>
	private bool HasLastMoveStateTimeElapsed
	{
		get
		{
			if (_LastMoveStateTime == 0.0f)
				return false;

			if (Time.time - _LastMoveStateTime > MoveStateTimer)
				return true;

			return false;
		}
	}

	private bool HasLastMoveTimeElapsed
	{
		get
		{
			if (_LastMoveTime == 0.0f)
				return true;

			if (Time.time - _LastMoveTime > MoveTimer)
				return true;

			return false;
		}
	}

    private bool IsInDetectionRadius
    {
        get
        {
			if (SentinelRender.instance == null)
				return false;

            return SpriteHelper.DistanceToLocation(transform, SentinelRender.instance.transform.position) < DetectionRadius;
        }
    }

	/// <summary>
	/// True only when the player is within range and behind the body: a z angle in [90, 270) faces
	/// left, so "behind" means the player is to the right, and otherwise to the left.
	/// </summary>
	private bool IsInRearDetectionRadius
	{
		get
		{
			if (SentinelRender.instance == null)
				return false;

			var result = false;

			if(SpriteHelper.DistanceToLocation(transform, SentinelRender.instance.transform.position) < DetectionRadius)
			{
				float angleZ = _body.transform.rotation.eulerAngles.z;

				if ((angleZ >= 90) && (angleZ < 270))
				{
					result = SentinelRender.instance.transform.position.x > transform.position.x;
				}
				else
				{
					result = SentinelRender.instance.transform.position.x < transform.position.x;
				}
			}

			return result;
		}
	}

	public bool IsDestroyed
	{
		get { return _armour.destroyed; }
	}

	public bool IsInMotion
	{
		// Reports false while exploding even if the rigidbody still has velocity.
		get { return (_rigidBody.velocity.magnitude != 0) && (!_isExploding); }
	}

	private void SetSmokeState(bool active)
	{
		if (_smoke == null)
			return;

		if (active)
		{
			if (_smoke.isStopped)
				_smoke.Play();
		}
		else
		{
			if (_smoke.isPlaying)
				_smoke.Stop();
		}
	}

    /// <summary>
    /// Finds the "Body" and "Shadow" children by name; _body must exist, because _renderer and
    /// _colourMask are read from it here.
    /// </summary>
    private void Awake()
    {
        foreach (Transform t in transform)
        {
            if (t.name == "Body")
                _body = t.gameObject;
			if (t.name == "Shadow")
				_shadow = t.gameObject;
        }

        _soundPlayer = AudioUtils.GetSoundFxPlayer();
        _rigidBody = GetComponent<Rigidbody2D>();
        _armour = GetComponent<Armour>();
		_enemyGauge = GetComponent<EnemyGauge>();

        _renderer = _body.GetComponent<SpriteRenderer>();
        _colourMask = _body.GetComponent<_2dxFX_Color>();

        var gameGameObject = GameObject.FindGameObjectWithTag(GameObjectTags.Game);
        if (gameGameObject != null)
            _gameplayManager = gameGameObject.GetComponent<GameplayManager>();

		// The two laser pools are told apart by the name of their pooled prefab; if a pool is not
		// found it stays null and Fire or RearFire return early.
		var poolBuilders = GetComponents<PoolBuilder>();

		foreach(var builder in poolBuilders)
		{
			if(builder._poolabeGameObject.name == "FireStriped")
				_frontLazerPool = builder;

			if(builder._poolabeGameObject.name == "FireLong")
				_rearLazerPool = builder;
		}

		var curtainRenderContainer = GameObject.FindGameObjectWithTag(GameObjectTags.Curtains);
		if(curtainRenderContainer != null)
			_curtainRender = curtainRenderContainer.GetComponentInChildren<CurtainRender>();

        var gameCameraObject = GameObject.FindGameObjectWithTag(GameObjectTags.MainCamera);
        if (gameCameraObject != null)
            _gameCamera = gameCameraObject.GetComponent<GameCamera>();

        _smoke = GetComponentInChildren<ParticleSystem>();
    }

    private void Start()
    {
        SetSmokeState(false);
        _isExploding = false;
    }

    /// <summary>
    /// Each frame: bounds and proximity checks can stop movement, then the current state decides
    /// whether to shoot, end the attack phase, or start a new random move toward the player.
    /// </summary>
    private void Update()
    {
		if(_isExploding)
			return;

        CheckWorldBounds();
        UpdateShadow();

		// Mathf.Abs is redundant because a magnitude is never negative; trails turn off once the
		// body has slowed below the threshold.
		if (Mathf.Abs(_rigidBody.velocity.magnitude) < TrailEnableVelocityMagnitude)
			TrailEnable(false);

        if (!IsInDetectionRadius)
            MoveStop();

		if(_currentMoveState == MoveState.Firing)
		{
			if (HasLastFireTimeElapsed)
				Fire();

			if(IsInRearDetectionRadius && _allowRearFire && HasLastRearFireTimeElapsed)
				RearFire();

			if (HasLastFireStateTimeElapsed)
				SetNewMoveState(MoveState.TrackPlayer);
		}
        else if(_currentMoveState == MoveState.Beam)
        {
            FireBeams();

            if (IsInRearDetectionRadius && _allowRearFire && HasLastRearFireTimeElapsed)
                RearFire();

            if (HasLastFireStateTimeElapsed)
            {
                RemoveBeams();
                SetNewMoveState(MoveState.TrackPlayer);
            }
		}
        else if (_currentMoveState == MoveState.TrackPlayer && IsInDetectionRadius)
        {
            if (HasLastMoveTimeElapsed)
            {
                StartMove();

                // After MoveStateTimer has passed, the body is turned toward the destination at
                // its own height, so it faces left or right only, and then an attack is chosen.
                // That facing decides the direction of shots and beams.
                if (HasLastMoveStateTimeElapsed)
                {
                    RotateToLocation(new Vector3(_destinationX, transform.position.y));
                    ChooseFireState();
                }
            }
        }
    }

	private void UpdateShadow()
	{
		if (_shadow == null)
			return;

		_shadow.transform.localRotation = _body.transform.localRotation;
	}

	/// <summary>
	/// The branches are chosen by damagePercent: under 15 always Firing; 15 to under 30 gives Beam
	/// one time in three (Random.Range(0, 3) yields 0, 1 or 2); 30 and above gives Beam one time in
	/// two and also enables rear fire. TrackPlayer clears the rear-fire flag again.
	/// </summary>
	private void ChooseFireState()
	{
		if (_armour.damagePercent < 15f) 
        {
			SetNewMoveState(MoveState.Firing);
		}
        else if (_armour.damagePercent < 30f) 
        {
			if (Random.Range(0, 3) == 0) 
            {
				SetNewMoveState(MoveState.Beam);
			}
            else 
            {
				SetNewMoveState(MoveState.Firing);
			}
		}
        else 
        {
            if (Random.Range(0, 2) == 0) 
            {
                SetNewMoveState(MoveState.Beam);
            }
            else 
            {
                SetNewMoveState(MoveState.Firing);
            }

			_allowRearFire = true;
		}
	}

	/// <summary>
	/// The destination is the player position offset by up to 25 units on each axis; with the
	/// player at (100, 40) it lies within x 75 to 125 and y 15 to 65.
	/// </summary>
	private void StartMove()
	{
        _destinationX = SentinelRender.instance.transform.position.x + Random.Range(-25f, 25f);
		_destinationY = SentinelRender.instance.transform.position.y + Random.Range(-25f, 25f);

		MoveToLocation(new Vector3(_destinationX, _destinationY, transform.position.z));
		RotateToLocation(new Vector3(_destinationX, _destinationY, 1));
    }

    private void LateUpdate()
    {
        if (_enemyGauge != null)
            _enemyGauge.UpdatePosition(gameObject.transform.position);
    }

	public void MoveIntoView()
	{
		SetNewMoveState(MoveState.MoveIntoView);
	}

	/// <summary>
	/// Only the tracking and attack states record a timestamp; the timer properties rely on these
	/// being set when the state is entered.
	/// </summary>
	private void SetNewMoveState(MoveState newState)
	{
		switch (newState)
		{
			case MoveState.Stationary:
				MoveStop();
				_currentMoveState = newState;
				break;
			case MoveState.MoveIntoView:
				MoveToCentreLine();
				_currentMoveState = newState;
				break;
			case MoveState.TrackPlayer:
				_LastMoveStateTime = Time.time;
				_currentMoveState = newState;
				_allowRearFire = false;
				break;
			case MoveState.Firing:
				_LastFireStateTime = Time.time;
				_currentMoveState = newState;
				break;
            case MoveState.Beam:
                _LastFireStateTime = Time.time;
                _currentMoveState = newState;
                break;
		}
	}

	private void MoveToCentreLine()
	{
		// After the 4-second tween to y = 0 completes, tracking begins, which is the only way out
		// of the initial states.
		transform.DOMoveY(0, 4f).OnComplete(() => { SetNewMoveState(MoveState.TrackPlayer); });
	}

	/// <summary>
	/// Stops only when outside a bound and still moving further out, so a move back toward the play
	/// area is not cancelled.
	/// </summary>
	private void CheckWorldBounds()
	{
        if ((transform.position.x < GameWorld.instance.minBounds.x && _rigidBody.velocity.x < 0) ||
			(transform.position.x > GameWorld.instance.maxBounds.x && _rigidBody.velocity.x > 0) ||
			(transform.position.y < GameWorld.instance.minBounds.y && _rigidBody.velocity.y < 0) ||
			(transform.position.y > GameWorld.instance.maxBounds.y && _rigidBody.velocity.y > 0))
		{
			MoveStop();
		}
	}

	private void RotateToLocation(Vector3 toLocation)
	{
		if (_body != null)
			_rotateTweener = SpriteHelper.RotateToLocationTween(_body.transform, toLocation, 0.5f);
	}

	private void MoveToLocation(Vector3 toLocation)
	{
		TrailEnable(true);
		
		// Speed is randomised per move; with Speed 250 the magnitude falls between 175 and 325,
		// above the 60 trail threshold.
		float magnitude = Random.Range(Speed * 0.7f, Speed * 1.3f);
		Vector3 moveVelocity = (toLocation - transform.position).normalized * magnitude;

		_rigidBody.velocity = moveVelocity;

		_LastMoveTime = Time.time;
	}

	private void MoveStop()
	{
		if (_rigidBody.velocity.magnitude != 0)
		{
			TrailEnable(false);
			_rigidBody.velocity = new Vector3(0, 0, 0);
		}

		// Resetting to 0 makes HasLastMoveTimeElapsed true, so tracking starts a fresh move on its
		// next eligible frame.
		_LastMoveTime = 0;
	}

	private void TrailEnable(bool enabled)
	{
		var trails = _body.GetComponentsInChildren<TrailRenderer>();
		if (trails != null)
		{
			for (var iTrail = 0; iTrail <= trails.GetUpperBound(0); iTrail++)
				trails[iTrail].enabled = enabled;
		}
	}

	/// <summary>
	/// Returns during the explosion; otherwise it applies the damage side effects: smoke,
	/// multiplier, score, sound, a 0.2-second colour flash and the gauge display.
	/// </summary>
	private void OnTakeDamage()
	{
		if(_isExploding)
			return;

		CheckDamagePercent();

		if (_gameplayManager.CurrentState == GameplayManager.GameplayState.BossBattle)
		{
			var playerData = PlayerSettingManager.Instance.Player(PlayerNumber);
			playerData.CurrentMultiplier.TargetDestroyed(1);
		}

        if (ScoreHandler.instance != null)
            ScoreHandler.instance.UpdateScore(HitScore);

        _soundPlayer.Play("Thud");

		AnimateHitExplosion();

        StartCoroutine(AnimateHit(.2f));

		if (_enemyGauge != null)
			_enemyGauge.Display(_renderer.bounds, _armour.damagePercent);

		// Bonus drops happen only when damagePercent is an exact multiple of 10 below 100; for
		// example 40 gives valueLevel 4.
		if (_gameplayManager.IsBossRunMode)
		{
			if (_armour.damagePercent < 100)
			{
				if (_armour.damagePercent % 10 == 0)
				{
					GenerateBossRunBonus((int)(_armour.damagePercent * 0.1f));
				}
			}
		}
	}

	private void GenerateBossRunBonus(int valueLevel)
	{
		// The integer Random.Range excludes its upper bound, so 2 to 6 bouncing pickups are
		// spawned.
		var count = Random.Range(2, 7);

		for (var i = 0; i < count; i++)
		{
			var powerUp = SpriteHelper.CreateGameObjectFromPrefabResource(GamePrefabs.instance.PowerUpBonus, transform.position);

			var powerUpComponent = powerUp.GetComponent<PowerUp>();
			powerUpComponent.BouncingPowerUp = true;
			powerUpComponent.AllowCollectionDelay = 0.1f;
			powerUpComponent.SetBossRunBouncingScore(valueLevel);
			powerUpComponent.ApplyImpulse(500, 2000);
			powerUpComponent.SetTimeout(7);
		}

		// valueLevel above 5 means damagePercent of 60 to 90, and then there is a one-in-three
		// chance of a mega bonus.
		if(valueLevel > 5)
		{
			if (Random.Range(0, 3) == 0)
			{
				GenerateMegaBonus();
			}
		}
	}

	public void GenerateMegaBonus()
	{
		var powerUp = SpriteHelper.CreateGameObjectFromPrefabResource(GamePrefabs.instance.PowerUpMegaBonus, transform.position);

		var powerUpComponent = powerUp.GetComponent<PowerUp>();
		powerUpComponent.BouncingPowerUp = true;
		powerUpComponent.AllowCollectionDelay = 0.1f;
		powerUpComponent.SetBouncingScore1000();
		powerUpComponent.ApplyImpulse(500, 1000);
		powerUpComponent.SetTimeout(10);
	}

	private void CheckDamagePercent()
	{
		if(_armour.damagePercent >= SmokeDamagePercent)
		{
			SetSmokeState(true);
		}
	}

	private void OnDestroyed()
	{
		if (_isExploding)
			return;

        _isExploding = true;

        if (_gameplayManager.CurrentState == GameplayManager.GameplayState.BossBattle)
        {
            if(TargetHandler.instance != null)
                TargetHandler.instance.TargetDestroyed();
        }

        MoveStop();

        if (_BeamMoveSequence != null)
            _BeamMoveSequence.Kill();

        StartCoroutine(Explode());

        gameEvent.SendEnemyDestroyedEvent(transform.position, EntityType.BlasteraxControl);
    }

	private void AnimateHitExplosion()
	{
		if (Random.Range(0, 2) == 0)
			return;

		for (var i = 0; i < 4; i++)
		{
			GroundExplosion.CreateExplosion(_renderer, GroundExplosion.ParticleAnimationType.SingleRed, true, 1);
			break;
		}
	}

	private IEnumerator AnimateHit(float animTime)
	{
		if (_colourMask == null)
			yield break;

		_colourMask.enabled = true;

		yield return new WaitForSeconds(animTime);

		_colourMask.enabled = false;
	}
		
	/// <summary>
	/// Plays the destruction sequence: 30 random small explosions, a 0.75-second wait, then camera
	/// shake, vibration, half time scale, the large and small effects, debris, and finally removal
	/// of this object and its gauge.
	/// </summary>
	private IEnumerator Explode()
	{
		_soundPlayer.Play("Eliminated");

		AnimateExpliosionSet(_renderer, 30);

		yield return new WaitForSeconds(0.75f);

		if (_gameCamera != null)
			_gameCamera.Shake(15f);

		ControllerHelper.Base().VibrateStart(VibrateIntensity.Extreme);
		// Time runs at half speed from here until the unscaled 1.5-second call at the end sets it
		// back to 1.
		GameHelper.SetTimeScale(.5f);

		var explosionObject = Object.Instantiate(DestroyedExplosionEffect);
		explosionObject.transform.position = transform.position;
		var animator = explosionObject.GetComponent<ExplosionCircleBlastAnimator>();
		animator.CircleColour = ColourHelper.RedColour;
		explosionObject.SetScale(3);
		explosionObject.Animate();

        for (int i = 0; i < 5; i++)
        {
            float x = Random.Range(_body.transform.position.x - _renderer.bounds.extents.x, _body.transform.position.x + _renderer.bounds.extents.x);
            float y = Random.Range(_body.transform.position.y - _renderer.bounds.extents.y, _body.transform.position.y + _renderer.bounds.extents.y);

            Vector3 effectPosition = new Vector3(x, y, _body.transform.position.z);

            GameObject smallExplosionObject = Object.Instantiate(ExplosionStar4) as GameObject;
            smallExplosionObject.transform.position = effectPosition;

            ExplosionParticles animation = smallExplosionObject.GetComponent<ExplosionParticles>();

            if (animation != null)
                animation.RunAnimation("ExplosionStar4ColourCycle");
        }
        EnemyExplosion.Create(transform, EnemyExplosion.EnemyExplosionTypes.StarRed);

        _soundPlayer.Play("ExplosionBase");

        CreateExplosion2();

        Explodable explodable = null;

		if (_body != null)
        	explodable = _body.transform.GetComponent<Explodable>();

        if (explodable != null)
        	explodable.explode(true, true);

        // Unity destroys the object at the end of the frame, so the remaining lines still run; the
        // gauge object is separate and needs its own Destroy.
        Destroy(gameObject);

        if (_enemyGauge != null)
            _enemyGauge.Destroy();

        // This delay uses scaled time, so at half time scale it lasts about one real second; the
        // time-scale reset ignores the time scale.
        DOVirtual.DelayedCall(.5f, () => { Object.Destroy(explosionObject.gameObject); }, false);

        DOVirtual.DelayedCall(1.5f, () => { GameHelper.SetTimeScale(1); }, true);
	}

	private void AnimateExpliosionSet(SpriteRenderer targetRenderer, int loops)
	{
		for (var i = 0; i < loops; i++)
		{

			switch (Random.Range(0, 3))
			{
				case 0:
					GroundExplosion.CreateExplosion(targetRenderer, GroundExplosion.ParticleAnimationType.Smoke3, true, 3);
					break;
				case 1:
					GroundExplosion.CreateExplosion(targetRenderer, GroundExplosion.ParticleAnimationType.FireSmall, true, 3);
					break;
                case 2:
                    GroundExplosion.CreateExplosion(targetRenderer, GroundExplosion.ParticleAnimationType.HunterHit, true, 3);
                    break;
			}
		}
	}

    private void CreateExplosion2()
    {
        ExplosionEffect explosionObject = Object.Instantiate(DestroyedExplosionEffect2);
        explosionObject.transform.position = transform.position;
        explosionObject.SetScale(2);
        explosionObject.Animate();

        _soundPlayer.Play("ExplosionBig");

        DOVirtual.DelayedCall(.5f, () => { Object.Destroy(explosionObject.gameObject); }, true);
    }

	/// <summary>
	/// Fires two lasers, one 23 units above centre and one 22 below, only in Firing and only when
	/// the front pool has a free object.
	/// </summary>
	private void Fire()
	{
		if (_currentMoveState != MoveState.Firing)
			return;

		if (_frontLazerPool == null)
			return;

		if (_frontLazerPool._poolSize == 0)
			return;

		if (!_frontLazerPool.IsAnyAvailable)
			return;

		// The timestamp is set before spawning, so a volley whose pooled objects come back null
		// still counts toward FireRate.
		_LastFireTime = Time.time;

        for (int i = 0; i < 2; i++)
        {
            GameObject laserObject;

            laserObject = _frontLazerPool.GetObjectFromPool();

            if (laserObject != null)
            {
                EnemyFire enemyFire = laserObject.GetComponent<EnemyFire>();

                if (enemyFire != null)
                {
                    float y = transform.position.y + ((i == 0) ? 23f : -22f);
                    float x;
                    Vector3 direction = new Vector3();

                    // A body angle in [90, 270) means facing left: shots spawn 25 units to the
                    // left and travel along -transform.right, otherwise 30 units to the right
                    // along transform.right.
                    if (_body.transform.eulerAngles.z >= 90 && _body.transform.eulerAngles.z < 270)
                    {
                        x = transform.position.x - 25f;
                        direction = -transform.right;
                    }
                    else
                    {
                        x = transform.position.x + 30f;
                        direction = transform.right;
                    }

                    laserObject.transform.position = new Vector3(x, y, 1);
                    enemyFire.Fire(direction);

                    _soundPlayer.Play("Lazer5");
                }
            }
        }
    }

    /// <summary>
    /// Creates the two beams once per Beam phase; _isBeamActive blocks repeats until RemoveBeams,
    /// and beams wait until the facing rotation tween has finished.
    /// </summary>
    private void FireBeams()
    {
        if (_currentMoveState != MoveState.Beam)
            return;

        if (_isBeamActive)
            return;

        if (_rotateTweener != null && _rotateTweener.IsActive())
            return;

        for (int i = 0; i < 2; i++)
        {
            GameObject beamObject = CreateBeam();

            float y = (i == 0) ? 23f : -22f;
            float x = 0f;

            if (_body.transform.eulerAngles.z >= 90 && _body.transform.eulerAngles.z < 270)
            {
                x = -18f;

                // A negative x scale mirrors the beam so it points left with the body.
                beamObject.transform.localScale = new Vector3(-1f, 1f);
            }
            else
            {
                x = 18f;
                beamObject.transform.localScale = new Vector3(1f, 1f);
            }

            beamObject.transform.localPosition = new Vector3(x, y, 1);

            _attachedBeams.Add(beamObject);
        }

        ActivateVerticalCrawl();

        // Set after the crawl starts; RemoveBeams clears it when the Beam phase ends.
        _isBeamActive = true;

    }

    private GameObject CreateBeam()
    {
        GameObject beamObject = Instantiate(BeamPrefab);
        beamObject.transform.SetParent(transform);
        beamObject.transform.localPosition = new Vector3(0, 0, 1);

        return beamObject;
    }

    /// <summary>
    /// The sweep is sized to fill BeamStateTimer: with 10 s, each long move takes (10 − 1.5) / 2 =
    /// 4.25 s, and 4.25 + 0.5 + 4.25 + 0.5 + 0.5 = 10.
    /// </summary>
    private void ActivateVerticalCrawl()
    {
        float idleTime = .5f;
        float moveTime = (BeamStateTimer - (idleTime * 3)) / 2;

        Vector3 startingPosition = transform.position;

        // Above y = 0 the first move goes to 70% of the min bound's y, otherwise to 70% of the max
        // bound's y, and the second move goes to the other side.
        float downCrawl = (transform.position.y > 0) ? GameWorld.instance.minBounds.y * .7f : GameWorld.instance.maxBounds.y * .7f;
        float upCrawl = (transform.position.y > 0) ? GameWorld.instance.maxBounds.y * .7f : GameWorld.instance.minBounds.y * .7f;

        _BeamMoveSequence = DOTween.Sequence();
        _BeamMoveSequence.Append(transform.DOMoveY(downCrawl, moveTime));
        _BeamMoveSequence.AppendInterval(idleTime);
        _BeamMoveSequence.Append(transform.DOMoveY(upCrawl, moveTime));
        _BeamMoveSequence.AppendInterval(idleTime);
        _BeamMoveSequence.Append(transform.DOMoveY(startingPosition.y * .7f, idleTime));
        _BeamMoveSequence.SetEase(Ease.Linear);
        // The sequence loops forever, so it must be killed by RemoveBeams or OnDestroyed.
        _BeamMoveSequence.SetLoops(-1);
    }

    /// <summary>
    /// Called when the Beam phase times out; it destroys the beam objects and stops the crawl,
    /// leaving the object wherever the sweep was.
    /// </summary>
    private void RemoveBeams()
    {
        _attachedBeams.ForEach(beam =>
        {
            Destroy(beam);
        });

        if (_BeamMoveSequence != null)
            _BeamMoveSequence.Kill();

        _isBeamActive = false;
    }

	/// <summary>
	/// Rear volleys use the other pool with no state check of their own; Update calls this only in
	/// Firing or Beam when rear fire is allowed and the player is behind. Offsets mirror Fire: 32
	/// units right when facing left, otherwise 20 units left.
	/// </summary>
	private void RearFire()
	{
		if (_rearLazerPool == null)
			return;

		if (_rearLazerPool._poolSize == 0)
			return;

		if (!_rearLazerPool.IsAnyAvailable)
			return;

		_LastRearFireTime = Time.time;

        for (int i = 0; i < 2; i++)
		{
            GameObject laserObject;

            laserObject = _rearLazerPool.GetObjectFromPool();

            if (laserObject != null)
            {
                EnemyFire enemyFire = laserObject.GetComponent<EnemyFire>();

                if (enemyFire != null)
                {
                    float y = transform.position.y + ((i == 0) ? 18f : -18f);
                    float x;
                    Vector3 direction = new Vector3();

                    if (_body.transform.eulerAngles.z >= 90 && _body.transform.eulerAngles.z < 270)
                    {
                        x = transform.position.x + 32f;
                        direction = transform.right;
                    }
                    else
                    {
                        x = transform.position.x - 20f;
                        direction = -transform.right;
                    }

                    laserObject.transform.position = new Vector3(x, y, 1);
                    enemyFire.Fire(direction);

                    _soundPlayer.Play("Lazer6");
                }
            }
		}
	}
}
