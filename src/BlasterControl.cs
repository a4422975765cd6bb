/*
 * Drives a wall-mounted gun that fires pooled bolts sideways at the player's sentinel, reacts to
 * hits and shatters when its armour is spent. Awake caches sibling components and picks the bolt
 * pool whose prefab is named MechoidBolt. Each Update fires only when the sentinel is inside
 * DetectionRadius on the facing side and the fire period has passed. Fire places a bolt just past
 * the sprite's edge at one of three heights, launches it and plays a short recoil. OnTakeDamage
 * scores the hit, shows the gauge and particles, quickens fire past half damage and drops boss-run
 * bonuses. OnDestroyed stops movement and explodes the sprite.
 */
using HSGlobals;
using UnityEngine;
using DG.Tweening;

public class BlasterControl : MonoBehaviour
{
	public HSGlobals.GameGlobals.HorizontalDirection FacingDirection;
	/// <summary>
	/// Bounds in seconds for the random wait between shots; equal values give a fixed period.
	/// </summary>
	public float MinimumFireRate = 0.5f;
	public float MaximumFireRate = 0.5f;
	public float DetectionRadius = 175f;
	public int HitScore = 2;
	public ExplosionEffect _destroyedExplosionEffect;
	GameplayManager _gameplayManager;
	Armour _armour;
	SoundFxPlayer _soundPlayer;
	EnemyGauge _enemyGauge;
	HitMaskFlash _hitMask;
	BlasterMove _blasterMove;
	PoolBuilder _LazerPool;

	SpriteRenderer _renderer;
	bool _inRecoil = false;
	float _LastFireTime = 0f;

	private bool HasLastFireTimeElapsed { get
		{
			// Zero means no shot yet, so the first check passes at once. Each call draws a fresh
			// period between the two rates; with both at 0.5, a shot is allowed once more than
			// half a second has passed.
			if (_LastFireTime == 0f) return true;

			var firePeriod = Random.Range(MinimumFireRate, MaximumFireRate);

			if (Time.time - _LastFireTime > firePeriod)
				return true;

			return false;
		} }

	private bool IsInDetectionRadius { get
		{
			// Returns false when there is no sentinel. Otherwise it returns true only when the
			// sentinel is closer than DetectionRadius and lies on the side the gun faces; a
			// sentinel 100 units away but behind the gun gives false.
			if (SentinelRender.instance == null) return false;

			bool inRadius = false;
			var distanceToSentinel = SpriteHelper.DistanceToLocation(this.transform, SentinelRender.instance.transform.position);

			if (distanceToSentinel < DetectionRadius)
			{
				if (FacingDirection == GameGlobals.HorizontalDirection.Left)
				{
					inRadius = SentinelRender.instance.transform.position.x < this.transform.position.x;
				}
				else
				{
					inRadius = SentinelRender.instance.transform.position.x > this.transform.position.x;
				}
			}

			return inRadius;
		} }

	public bool IsDestroyed { get
		{
			// Without an Armour component the gun counts as never destroyed.
			if (!HasArmour) return false;

			return _armour.destroyed;
		} }

	public bool HasArmour { get
		{
			if (_armour == null) return false;

			return true;
		} }

	void Awake()
    {
		GameObject gameObject = GameObject.FindGameObjectWithTag(GameGlobals.GameObjectTags.Game);
		if (gameObject != null) { _gameplayManager = gameObject.GetComponent<GameplayManager>(); }
		_soundPlayer = AudioUtils.GetSoundFxPlayer();
		_armour = GetComponent<Armour>();
		_enemyGauge = GetComponent<EnemyGauge>();
		_hitMask = GetComponent<HitMaskFlash>();
		_blasterMove = GetComponent<BlasterMove>();
		_renderer = GetComponent<SpriteRenderer>();
		// Of the PoolBuilder components here, the last one whose pooled prefab is named
		// MechoidBolt is kept. If none matches, _LazerPool stays null and Fire never shoots.
		var pools = GetComponents<PoolBuilder>();
		foreach (var pool in pools)
		{
			if (pool._poolabeGameObject.name == "MechoidBolt"){ _LazerPool = pool; }
		}
	}

	void LateUpdate()
	{
		// LateUpdate runs after every Update of the frame, so the gauge follows the position the
		// gun reached this frame.
		if (_enemyGauge != null)
		{
			_enemyGauge.UpdatePosition(this.gameObject.transform.position);
		}
	}

	void Start()
    {
    }

    void Update()
    {
		if (IsInDetectionRadius && HasLastFireTimeElapsed)
		{
			Fire();
		}
	}

	void OnTakeDamage()
	{
		if (_gameplayManager.CurrentState == GameplayManager.GameplayState.BossBattle)
		{
			PlayerSettingManager.Instance.Player(GameGlobals.PlayerNumber).CurrentMultiplier.TargetDestroyed(1);
		}
		if (ScoreHandler.instance != null) { ScoreHandler.instance.UpdateScore(HitScore, false); }
		_soundPlayer.Play("Thud", 0f);
		AnimateHitExplosion();
		if (_enemyGauge != null)
		{
			// The gauge gets an empty bounds 40 units high at the origin, together with the
			// armour's damage percentage.
			Bounds bounds = new Bounds();
			bounds.size = new Vector3(0, 40f);
			_enemyGauge.Display(bounds, _armour.damagePercent);
		}
		if (_hitMask != null)
		{
			_hitMask.Animate();
		}
		// Past half damage the firing period becomes a random value between 0.25 and 0.75 seconds
		// on each check.
		if (_armour.damagePercent > 50f)
		{
			MinimumFireRate = 0.25f;
			MaximumFireRate = 0.75f;
		}
		// In boss-run mode a bonus drops at each whole tenth of damage below 100. At 30 percent,
		// for example, the level passed on is 3.
		if (_gameplayManager.IsBossRunMode &&
			_armour.damagePercent < 100 &&
			(_armour.damagePercent % 10) == 0)
		{
			GenerateBossRunBonus((int)(_armour.damagePercent * 0.1f));

		}
	}

	void GenerateBossRunBonus(int valueLevel)
	{
		// Two to five pickups, since the integer Random.Range excludes its upper bound. Each is
		// scored by valueLevel and expires after 7 seconds. Above level 5, that is at 60 to 90
		// percent damage, a one-in-three roll adds a mega bonus.
		var amountOfBonus = Random.Range(2, 6);
		for (int i = 0; i < amountOfBonus; i++)
		{
			var x = SpriteHelper.CreateGameObjectFromPrefabResource(GamePrefabs.instance.PowerUpBonus, this.transform.position);
			var p = x.GetComponent<PowerUp>();
			p.BouncingPowerUp = true;
			p.AllowCollectionDelay = 0.1f;
			p.SetBossRunBouncingScore(valueLevel);
			p.ApplyImpulse(500f, 2000f);
			p.SetTimeout(7f);
		}
		if (valueLevel > 5)
		{
			if (UnityEngine.Random.Range(0, 3) == 0)
			{
				GenerateMegaBonus();
			}
		}
	}

    public void GenerateMegaBonus()
    {
		// A single bouncing pickup with the fixed 1000 score, impulse values 500 and 1000, and a
		// 10 second timeout.
		var x = SpriteHelper.CreateGameObjectFromPrefabResource(GamePrefabs.instance.PowerUpMegaBonus, this.transform.position);
		var p = x.GetComponent<PowerUp>();
		p.BouncingPowerUp = true;
		p.AllowCollectionDelay = 0.1f;
		p.SetBouncingScore1000();
		p.ApplyImpulse(500f, 1000f);
		p.SetTimeout(10f);
	}

	void AnimateHitExplosion()
	{
		// Half of all hits show nothing. Otherwise one or two bursts are drawn, each picking one
		// of three effect types at random.
		var rnd = UnityEngine.Random.Range(0, 2);
		if (rnd == 0) return;

		var numParticles = UnityEngine.Random.Range(1, 3);
		for (int i = 0; i < numParticles; i++)
		{
			rnd = UnityEngine.Random.Range(0, 3);
			switch (rnd)
			{
				case 0:
					{
						GroundExplosion.CreateExplosion(_renderer, GroundExplosion.ParticleAnimationType.HunterHit, true, 1f);
						break;
					}
				case 1:
					{
						GroundExplosion.CreateExplosion(_renderer, GroundExplosion.ParticleAnimationType.Fire, true, 1f);
						break;
					}
				case 2:
					{
						GroundExplosion.CreateExplosion(_renderer, GroundExplosion.ParticleAnimationType.Smoke2, true, 1f);
						break;
					}
			}
		}
	}

	void OnDestroyed()
	{
		GameGlobals.gameEvent.SendEnemyDestroyedEvent(transform.position, EntityType.BlasterControl);

		_soundPlayer.Play("ExplosionLong", 0f);

		AnimateDestroyed();
	}

	void AnimateDestroyed()
	{
		// The gauge is removed and the vertical drift halted before the blast, so BlasterMove
		// schedules no further steps.
		if (_enemyGauge != null)
		{
			_enemyGauge.Destroy();
		}
		if (_blasterMove != null)
		{
			_blasterMove.MoveStop();
		}

		CreateExplosion();
		ExplodeBlaster();
	}

	void ExplodeBlaster()
	{
		var explodable = transform.GetComponent<Explodable>();

		if (explodable != null)
			explodable.explode(true, true);
	}

	void CreateExplosion()
	{
		// The blast is tinted green and grows from zero to 1.15 scale over 0.75 seconds. It is
		// destroyed after 0.8 seconds, just after the growth ends.
		var explosionObject = Instantiate<ExplosionEffect>(_destroyedExplosionEffect);
		explosionObject.transform.position = this.transform.position;

		var circleBlastAnimator = explosionObject.GetComponent<ExplosionCircleBlastAnimator>();
		circleBlastAnimator.CircleColour = ColourHelper.GreenColour;
		circleBlastAnimator.ScaleXDuration = 0.75f;
		circleBlastAnimator.ScaleYDuration = 0.75f;
		circleBlastAnimator.ScaleXFrom = 0f;
		circleBlastAnimator.ScaleYFrom = 0f;
		circleBlastAnimator.ScaleXTo = 1.15f;
		circleBlastAnimator.ScaleYTo = 1.15f;
		circleBlastAnimator.Animate();

		DG.Tweening.DOVirtual.DelayedCall(0.8f, () =>
		{
			Object.Destroy(explosionObject.gameObject);
		});
	}

	void Fire()
	{
		// Each guard returns before _LastFireTime is set, so a gun that could not shoot tries
		// again on the next frame.
		if (IsDestroyed) return;
		if (_LazerPool == null) return;
		if (_LazerPool._poolSize == 0) return;

		if (!_LazerPool.IsAnyAvailable) return;

		// The time is stamped before the pooled object is checked, so a null bolt still costs a
		// full fire period.
		_LastFireTime = Time.time;

		var lazerObject = _LazerPool.GetObjectFromPool();
		if (lazerObject != null)
		{
			var lazerController = lazerObject.GetComponent<EnemyFire>();
			if (lazerController != null)
			{
				var trail = lazerObject.GetComponent<TrailRenderer>();
				if (trail != null)
				{
					trail.Clear();
				}

				var posX = this.transform.position.x;
				var posY = this.transform.position.y;
				var posZ = this.transform.position.z;

				//random select one of three Y axis positions
				var rnd = Random.Range(0, 3);
				switch (rnd)
				{
					case 0:
						{ posY = posY + 8f; break; }
					case 1:
						{ posY = posY; break; }
					case 2:
						{ posY = posY - 8f; break; }
				}
				// The bolt starts 10 units past the sprite's half-width on the facing side, so it
				// begins clear of the gun.
				if (FacingDirection == GameGlobals.HorizontalDirection.Left)
				{
					posX = posX - (_renderer.bounds.extents.x + 10f);
				}
				else
				{
					posX = posX + (_renderer.bounds.extents.x + 10f);
				}
				var pos = new Vector3(posX, posY, posZ);

				//nestle lazer object down
				lazerObject.transform.position = pos;

				//set fire
				var direction = Vector3.left;
				// Vector3.left is kept for a left-facing gun; otherwise it is negated to point
				// right.
				if (FacingDirection == GameGlobals.HorizontalDirection.Left)
				{

				}
				else
				{
					direction = -Vector3.left;
				}
				lazerController.Fire(direction);
				_soundPlayer.Play("LazerMechoidBlaster", 0f);

				AnimateRecoil();
			}
		}
	}

	void AnimateRecoil()
	{
		// A new recoil is skipped while one is playing, so moves never stack. The sequence kicks 5
		// units away from the facing side in 0.075 s and returns over 0.25 s, for a net move of
		// zero.
		if (_inRecoil) return;

		_inRecoil = true;

		var targetPosAnim = FacingDirection == GameGlobals.HorizontalDirection.Left ? 5f : -5f;

		var recoilSequence = DOTween.Sequence();
		recoilSequence.Append(transform.DOBlendableMoveBy(new Vector2(targetPosAnim, 0f), 0.075f));
		recoilSequence.Append(transform.DOBlendableMoveBy(new Vector2(-targetPosAnim, 0f), 0.25f));
		recoilSequence.SetEase(Ease.Linear);
		recoilSequence.OnComplete(() =>
		{
			_inRecoil = false;
		});
	}

}
