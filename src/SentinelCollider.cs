using UnityEngine;
using System.Collections;
using DG.Tweening;
using HyperSentinel.Controller;
using HyperSentinel.Mixer;

public class SentinelCollider : MonoBehaviour {
	
	#region fields

	public PerimiterCollider _perimiterColliderPrefab;

	private GameCamera _gameCamera;
	private EnergyGauge _energyGauge;
	private GameplayManager _gameplayManager;
	private SentinelMotion _sentinelMotion;
	private CurtainRender _curtainRender;
	private SoundFxPlayer _soundPlayer;
	private PerimiterCollider _perimiterCollider;

	// Hit timer.
	public float StandardHitTimer = 0.35f;
	public float SurgeModeHitTimer = 0.5f;

	// Collision time.
	public float CollisionTimeTimer = 2f;
	public float PerimiterCollisionTimeDuration = 0.25f;
	public int CollisionTimeChanceWhenFlipping = 20;

	// Name tag.
	public NameTag _NameTagPrefab;

	// Invincibility.
	private float _InvincibleDuration;
	private bool _inCollisionTime;

	private float _InvincibleStartTime;
	private float _LastHitTime;
	private float _LastCollisionTimeTime;

	#endregion

	// need to call this to make sentinel invincible
	public void MakeInvincible(float duration, bool useColourCycle = true){
		_InvincibleDuration = duration;
		_InvincibleStartTime = Time.time;

		if (useColourCycle) {
			SentinelRender.instance.AnimateInvincible ();
		}
	}

	// need to call make when sentinel is hit by a boss or destroy a boss
	public void ClearInvincible(){
		_InvincibleDuration = 0f;

		SentinelRender.instance.ClearInvincible ();
	}

	// invincible for a timed period
	public bool IsInvincible {
		get {
			// A start time of zero means MakeInvincible has never been called; a call made exactly
			// at Time.time zero would also read as never invincible.
			if (_InvincibleStartTime == 0f)
				return false; // have no been invincible yet

			// A duration of zero makes this false as soon as it is set, which is how
			// ClearInvincible ends invincibility without resetting the start time.
			if (Time.time - _InvincibleStartTime < _InvincibleDuration)
				return true; // still invincible

			return false;
		}
	}

	private bool HasInvincibleTimeElapsed {
		get {
			bool retVal = true;

			// With no timed invincibility the time counts as elapsed, so Update keeps calling
			// ClearInvincible every frame once the sentinel has been invincible at least once.
			if (_InvincibleDuration > 0f) // we are in a timed invincibility scenario
				retVal = !IsInvincible;

			return retVal;
		}
	}

	private float HitTimer {
		get {
			if (_gameplayManager.IsSurgeMode)
				return SurgeModeHitTimer;
			
			return StandardHitTimer;
		}
	}

	private bool HasLastHitTimeElapsed {
		get {
			// Zero means no hit yet. On Hard or Retrogamer the window shrinks by 0.1s, e.g. 0.35s
			// becomes 0.25s normally, or 0.5s becomes 0.4s in surge mode.
			if (_LastHitTime == 0f)
				return true; // have not been hit yet

			float timer = HitTimer;

			// if they are in hard mode, reduce the grace period
			HSGlobals.GameGlobals.SkillLevel skillLevel = PlayerSettingManager.Instance.Player (HSGlobals.GameGlobals.PlayerNumber).SkillLevel;
			if (skillLevel == HSGlobals.GameGlobals.SkillLevel.Hard || skillLevel == HSGlobals.GameGlobals.SkillLevel.Retrogamer) {
				timer -= 0.1f;
			}

			if (Time.time - _LastHitTime > timer)
				return true; // can be hit, either first time or time has elapsed

			return false;
		}
	}

	private bool HasLastCollisionTimeTimeElapsed {
		get {
			if (_LastCollisionTimeTime == 0f)
				return true; // have not been hit yet

			float timer = CollisionTimeTimer;

			if (Time.time - _LastCollisionTimeTime > timer)
				return true; // can be hit, either first time or time has elapsed

			return false;
		}
	}
		
	private bool CanCollideWithSolidObjects(SolidObject solidObject){
		HSGlobals.GameGlobals.SkillLevel skillLevel = PlayerSettingManager.Instance.Player (HSGlobals.GameGlobals.PlayerNumber).SkillLevel;
		GameplayManager.GameplayState gameplayState = _gameplayManager.CurrentState;

		// if it is a boss battle, immune to any solid object
		if (gameplayState == GameplayManager.GameplayState.BossBattle) {
			return false;
		}

		// if we are in surge mode then always fly through solid objects
		if (_gameplayManager.IsSurgeMode) {
			return false;
		}

		// in all game modes, sentinel will collide with energy shields
		if (solidObject is EnergyShield)
			return true;

		// in all game modes, sentinel will collide with a switch wall
		if (solidObject is SwitchWall)
			return true;
		
		// in retrogamer mode the sentinel collides with everything, including walls
		if (skillLevel == HSGlobals.GameGlobals.SkillLevel.Retrogamer)
			return true;

		return false;
	}

	void Awake () {
		GameObject camera = GameObject.FindGameObjectWithTag (HSGlobals.GameGlobals.GameObjectTags.MainCamera);
		if (camera != null) {
			_gameCamera = camera.GetComponent<GameCamera>();
		}

		GameObject hudEnergyGauge = GameObject.FindGameObjectWithTag (HSGlobals.GameGlobals.GameObjectTags.HUD);
		if (hudEnergyGauge != null) {
			_energyGauge = hudEnergyGauge.GetComponentInChildren<EnergyGauge>();
		}

		GameObject game = GameObject.FindGameObjectWithTag (HSGlobals.GameGlobals.GameObjectTags.Game);
		if (game != null) {
			_gameplayManager = game.GetComponent<GameplayManager>();
		}

		GameObject curtains = GameObject.FindGameObjectWithTag (HSGlobals.GameGlobals.GameObjectTags.Curtains);
		if (curtains != null) {
			_curtainRender = curtains.GetComponentInChildren<CurtainRender>();
		}


		_soundPlayer = AudioUtils.GetSoundFxPlayer ();
		_sentinelMotion = GetComponent<SentinelMotion> ();
		// The shared SentinelRender instance is set in Awake so other components can use it from
		// their own Start.
		SentinelRender.instance = GetComponent<SentinelRender> ();

	}

	void Start () {

		if (_perimiterColliderPrefab != null) {
			// The perimeter collider is a separate object, not a child, so FixedUpdate keeps
			// moving it to the sentinel's position.
			_perimiterCollider = Instantiate(_perimiterColliderPrefab);
		}
	}

	void Update () {
		if ((_InvincibleStartTime > 0f) && (HasInvincibleTimeElapsed)) {
			ClearInvincible ();
		}
	}

	void FixedUpdate () {
		if (_perimiterCollider != null) {
			_perimiterCollider.transform.position = this.transform.position;
		}
	}

	void OnTriggerEnter2D(Collider2D col){
		
		// enemy fire
        EnemyFire enemyFire = col.gameObject.GetComponent<EnemyFire>();
		// Enemy fire is checked first and returns early, so an object that also carries Enemy or
		// CauseSentinelDamage components is only processed once, as enemy fire.
		if (enemyFire != null) {
			if (ProcessSentinelCollision ()) {
                HSGlobals.GameGlobals.gameEvent.SendPlayerContactEvent(EntityType.EnemyFire);
            }
			return;
		}

        // have to cast here so that unity physics can handle the collision correctly
        Hunter hunter = col.gameObject.GetComponent<Hunter>();
        if (hunter != null) {
                ProcessHunterCollision(hunter);
                return;
            }

        // have to cast here so that unity physics can handle the collision correctly
        SentryLazerBolt sentryBolt = col.gameObject.GetComponent<SentryLazerBolt>();
		if (sentryBolt != null) {
			ProcessSentryCollision (sentryBolt);
			return;
		}

        // meteorites should inherit from meteorite beacsue of cavern levels
        Meteorite meteorite = col.gameObject.GetComponentInParent<Meteorite>();
		if (meteorite != null) {
			ProcessMeteoriteCollision (meteorite);
			return;
		}

        // have to cast here so that unity physics can handle the collision correctly
        SpinnerRocket rocket = col.gameObject.GetComponent<SpinnerRocket>();
		if (rocket != null) {
			ProcessSpinnerRocketCollision (rocket);
			return;
		}
		
		// handles bolts that are not hunters or sentries firing at the sentinel
		IEnemyPlasmaBolt enemyPlasmaBolt = col.gameObject.GetComponent<IEnemyPlasmaBolt>();
		if (enemyPlasmaBolt != null) {
			ProcessEnemyPlasmaBoltCollision(enemyPlasmaBolt);
			return;
		}

        // just a regular enemy
        Enemy enemy = col.gameObject.GetComponent<Enemy>();
        // From here on the checks do not return, so one object carrying several damage components
        // can call ProcessSentinelCollision more than once in the same trigger; the hit grace
        // period in SentinelTakeDamage normally stops the later calls from removing more energy.
        if (enemy != null)
            if (ProcessSentinelCollision())
                HSGlobals.GameGlobals.gameEvent.SendPlayerContactEvent(EntityType.EnemyShip);

        // a weapon type that damages sentinel
        CauseSentinelDamage sentinelDamageClass = col.gameObject.GetComponent<CauseSentinelDamage>();
        if (sentinelDamageClass != null)
            if (ProcessSentinelCollision())
                HSGlobals.GameGlobals.gameEvent.SendPlayerContactEvent(EntityType.CausesClass);

        // a weapon type that does higher damage
        CauseSentinelDamageHigh sentinelDamageHighClass = col.gameObject.GetComponent<CauseSentinelDamageHigh>();
        if (sentinelDamageHighClass != null)
            if (ProcessSentinelCollision(3))
                HSGlobals.GameGlobals.gameEvent.SendPlayerContactEvent(EntityType.CausesClass);

        // a weapon type that does not allow sentinel to dodge via flip
        CauseSentinelDamageNoFlipDodge sentinelDamageNoFlipDodgeClass = col.gameObject.GetComponent<CauseSentinelDamageNoFlipDodge>();
        if (sentinelDamageNoFlipDodgeClass != null)
            if (ProcessSentinelCollision(allowFlipDodge: false))
                HSGlobals.GameGlobals.gameEvent.SendPlayerContactEvent(EntityType.NoDodgeClass);

        // an armoured object, check after damaging entities as armour ultimately is a shield to produce invincibility
        Armour armourObject = col.gameObject.GetComponent<Armour>();
		// Armour runs last and regardless of the damage checks above, so an armoured enemy both
		// damages the sentinel and takes a point of armour damage in the same contact unless the
		// sentinel is flipping.
		if (armourObject != null) {
			ProcessArmourObject (armourObject);
		}

	}

	void OnCollisionEnter2D(Collision2D col) {

		SolidObject solidObject = col.gameObject.GetComponent<SolidObject> ();
		// A solid object returns early, so solid objects never reach the armour, enemy or horde
		// checks below even when CanCollideWithSolidObjects says they deal no damage.
		if (solidObject != null) {
			// see if this solid object does damage in this game mode
			if (!CanCollideWithSolidObjects(solidObject))
				return;

			// damange for hitting the solid object
			ProcessSolidObject (solidObject, col.contacts);

			return;
		}

		Armour armourObject = col.gameObject.GetComponent<Armour>();
		if (armourObject != null) {
			ProcessArmourObject (armourObject);
		}

        // handle cavern entities that damage sentinel, having to use colliders here so unity physics can properly handle the collision
        CauseSentinelDamage sentinelDamageClass = col.gameObject.GetComponent<CauseSentinelDamage>();
        if (sentinelDamageClass != null)
            if (ProcessSentinelCollision())
                HSGlobals.GameGlobals.gameEvent.SendPlayerContactEvent(EntityType.CausesClass);

        CauseSentinelDamageNoFlipDodge sentinelDamageNoFlipDodgeClass = col.gameObject.GetComponent<CauseSentinelDamageNoFlipDodge>();
        if (sentinelDamageNoFlipDodgeClass != null)
            if (ProcessSentinelCollision(allowFlipDodge: false))
                HSGlobals.GameGlobals.gameEvent.SendPlayerContactEvent(EntityType.NoDodgeClass);

        // a Mixer tag check
        Enemy enemy = col.gameObject.GetComponent<Enemy>();
        if (enemy != null)
            if (ProcessSentinelCollision())
            {
                if (enemy is IMixerTaggable)
                    MixerEnemyScored((enemy as IMixerTaggable).PlayerStat, 1);
                HSGlobals.GameGlobals.gameEvent.SendPlayerContactEvent(EntityType.EnemyShip);
            }
        
        // horde
        Horde horde = col.gameObject.GetComponent<Horde>();
        if (horde != null)
            if (ProcessSentinelCollision())
            {
                if (horde is IMixerTaggable)
                    MixerEnemyScored((horde as IMixerTaggable).PlayerStat, 1);
                HSGlobals.GameGlobals.gameEvent.SendPlayerContactEvent(EntityType.Horde);
            }
        
    }

	private void ProcessSolidObject(SolidObject solidObject, ContactPoint2D[] contacts){
		// determine the contact point
		bool isSideOn = false;
		HSGlobals.GameGlobals.CollisionContact contactPoint = HSGlobals.GameGlobals.CollisionContact.ContactNone;
		// Every contact overwrites contactPoint, but the loop stops at the first side-on contact,
		// so a side hit wins over any top or bottom contact that comes after it.
		foreach (ContactPoint2D point in contacts) {
			// normal vector indicates which way sentinel is hitting the object
			int xContact = Mathf.RoundToInt(point.normal.x);
			int yContact = Mathf.RoundToInt(point.normal.y);
			contactPoint = DetermineCollisionContact(xContact, yContact);

			if (Mathf.Abs(xContact) == 1) {
				isSideOn = true;
				break;
			}
		}

		// render the grinding on a surface
		if (contactPoint != HSGlobals.GameGlobals.CollisionContact.ContactNone) {
			SentinelRender.instance.AnimateShipGrind (contactPoint);
		}

		// only process for being side on to solid objects
		if (isSideOn) {
			solidObject.PlayCollisionSfx();

			if (solidObject is EnergyShield) {
				SentinelTakeDamage ();
                HSGlobals.GameGlobals.gameEvent.SendPlayerContactEvent(EntityType.EnergyShield);

            } else {
                HSGlobals.GameGlobals.gameEvent.SendPlayerContactEvent(EntityType.Solid);

                // in retrogamer mode hitting a solid object costs you a life
                if (PlayerSettingManager.Instance.Player (HSGlobals.GameGlobals.PlayerNumber).SkillLevel == HSGlobals.GameGlobals.SkillLevel.Retrogamer)
					SentinelTakeDamage ();
			}

			if (_gameCamera != null) {
				_gameCamera.Shake (12);
			}

			// ship crunching effect
			ControllerHelper.Base().VibrateStart(VibrateIntensity.Gentle);

			// The collision state is held for 0.1s, then reset to Normal before the flip attempt
			// so the flip starts from the normal ship state.
			Sequence animSequence = DOTween.Sequence ();
			animSequence.AppendCallback (delegate() {

				// play the effect
				if (solidObject is EnergyShield)
					SentinelRender.instance.CurrentShipState = SentinelRender.ShipState.ElectricCollision;
				else
					SentinelRender.instance.CurrentShipState = SentinelRender.ShipState.FurnitureCollision;
				
			});
			animSequence.AppendInterval(0.1f);
			animSequence.AppendCallback (delegate() {
				
				// back to normal
				SentinelRender.instance.CurrentShipState = SentinelRender.ShipState.Normal;

				// be kind and TRY to let them flip off the obstacle
				_sentinelMotion.TryFlip();
			});
			animSequence.Play ();
		}
	}

	private void ProcessArmourObject(Armour armourObject){
		// this is an invulnerable armoured enemy
		if (!_sentinelMotion.IsFlipping) {
			// armour soaks up hits until destroyed
			armourObject.TakeDamage (1);

			if (armourObject is IMixerTaggable)
				MixerEnemyScored ((armourObject as IMixerTaggable).PlayerStat, 1);
			
			// mark as speed kill
			if (armourObject.destroyed && _sentinelMotion.IsBoosting) {
				HSGlobals.GameGlobals.gameEvent.SendEnemySpeedKillEvent ((Vector2)armourObject.transform.position, EntityType.Armoured);
			}
		}
	}

	/// <summary>
	/// Flip dodging is checked before any damage rule, so a dodge is counted even while the
	/// sentinel is invincible or inside its grace period.
	/// </summary>
	private bool ProcessSentinelCollision(int hitAmount = 1, bool allowFlipDodge = true){
		// if sentinel is flipping, he dodges all enemy fire
		if (allowFlipDodge && _sentinelMotion.IsFlipping) {
			HSGlobals.GameGlobals.gameEvent.SendFlipDodgeEvent();

			_sentinelMotion.AnimateFlipSwirl(true);
			ProcessMixerDodge();
			return false;
		}

		return SentinelTakeDamage (hitAmount);
	}

	private void ProcessHunterCollision(Hunter hunter){
		// if sentinel is flipping, he dodges these as well
		if (_sentinelMotion.IsFlipping) {
			HSGlobals.GameGlobals.gameEvent.SendFlipDodgeEvent();

			_sentinelMotion.AnimateFlipSwirl(true);
			ProcessMixerDodge();
		} else {
			// only process if the hunter is actually in flight at the time of collision
			if (hunter.IsInMotion) {
				// take damage
				bool successfulDamage = SentinelTakeDamage (hunter.HitAmount);

				// check for mixer
				if (successfulDamage && hunter is IMixerTaggable)
					MixerEnemyScored ((hunter as IMixerTaggable).PlayerStat, hunter.HitAmount);
				
				// check for speed kill
				if (_sentinelMotion.IsBoosting) {
					HSGlobals.GameGlobals.gameEvent.SendEnemySpeedKillEvent ((Vector2)hunter.transform.position, EntityType.Hunter);
				}

				hunter.Explode (Hunter.HunterExplosionType.Collision);
				StartCoroutine (_sentinelMotion.StopSentinel (0.25f));
                HSGlobals.GameGlobals.gameEvent.SendPlayerContactEvent(EntityType.Hunter);
            }
		}
	}

	private void ProcessSentryCollision(SentryLazerBolt bolt){
		// if sentinel is flipping, he dodges these as well
		if (_sentinelMotion.IsFlipping) {
			HSGlobals.GameGlobals.gameEvent.SendFlipDodgeEvent();
			_sentinelMotion.AnimateFlipSwirl(true);
		} else {
			// Sentry bolts and enemy plasma bolts give no mixer dodge credit on a flip, unlike
			// hunters, meteorites and rockets.
			SentinelTakeDamage (bolt.SentinelHitAmount);
			AnimateSentinelShock ();
			StartCoroutine (_sentinelMotion.StopSentinel (0.1f));
            HSGlobals.GameGlobals.gameEvent.SendPlayerContactEvent(EntityType.Sentry);
        }
	}

	private void ProcessMeteoriteCollision(Meteorite meteorite){
		// if sentinel is flipping, he dodges these as well
		if (_sentinelMotion.IsFlipping) {
            HSGlobals.GameGlobals.gameEvent.SendFlipDodgeEvent();
			_sentinelMotion.AnimateFlipSwirl(true);
			ProcessMixerDodge();
		} else {
			_soundPlayer.Play ("Thud2");
			_gameCamera.Shake (25f);
			bool successfulDamage = SentinelTakeDamage ();

			if (successfulDamage)
				MixerEnemyScored (meteorite.PlayerStat, 1);

			StartCoroutine (_sentinelMotion.StopSentinel (0.1f));
            HSGlobals.GameGlobals.gameEvent.SendPlayerContactEvent(EntityType.Metorite);

            // check if the meteorite also casued some armour damage
            Armour armourObject = meteorite.GetComponent<Armour>();
			if (armourObject != null) {
				this.ProcessArmourObject (armourObject);
			}
		}
	}

	private void ProcessSpinnerRocketCollision(SpinnerRocket rocket){
		// if sentinel is flipping, he dodges these as well
		if (_sentinelMotion.IsFlipping) {
            HSGlobals.GameGlobals.gameEvent.SendFlipDodgeEvent();
			_sentinelMotion.AnimateFlipSwirl(true);
			ProcessMixerDodge();
		} else {
			_soundPlayer.Play ("Thud3");

            bool successfulDamage = SentinelTakeDamage ();

			if (successfulDamage)
				MixerEnemyScored (rocket.PlayerStat, 1);

			StartCoroutine (_sentinelMotion.StopSentinel (0.1f));
            HSGlobals.GameGlobals.gameEvent.SendPlayerContactEvent(EntityType.Rocket);
        }
	}

	private void ProcessEnemyPlasmaBoltCollision(IEnemyPlasmaBolt bolt){
		// if sentinel is flipping, he dodges these as well
		if (_sentinelMotion.IsFlipping) {
			HSGlobals.GameGlobals.gameEvent.SendFlipDodgeEvent ();
			_sentinelMotion.AnimateFlipSwirl (true);
		} else {
			_soundPlayer.Play ("ExplosionSentryHit");
			SentinelTakeDamage (bolt.SentinelHitAmount);
			AnimateSentinelShock ();
			StartCoroutine (_sentinelMotion.StopSentinel (0.1f));
            HSGlobals.GameGlobals.gameEvent.SendPlayerContactEvent(EntityType.EnemyPlasmaBolt);
        }
	}

	private bool SentinelTakeDamage(int hitAmount = 1){
		// don't do this while we are dead
		if (!_gameplayManager.IsUnderPlayerControl)
			return false;

		// only for a small period after being hit
		if (!HasLastHitTimeElapsed)
			return false;

		// Invincible times
		if (IsInvincible)
			return false;

		// QA invincibility
		if (PlayerSettingManager.Instance.Player (HSGlobals.GameGlobals.PlayerNumber).SkillLevel == HSGlobals.GameGlobals.SkillLevel.QALevelPlusInvincible)
			return false;

        // Any slow-motion near-miss effect ends before the energy changes, so time scale and
        // camera zoom are back to normal when the hit lands.
        FinishPerimiterCollisionTime();

        int currentEnergy = PlayerSettingManager.Instance.Player (HSGlobals.GameGlobals.PlayerNumber).CurrentEnergy;
		// At zero energy no damage is applied and false is returned, so callers give no mixer
		// credit.
		if (currentEnergy > 0) {
            // The result is clamped to zero, e.g. 2 energy and a high-damage hit of 3 gives 0, not
            // -1.
            currentEnergy -= hitAmount;
			if (currentEnergy < 0)
				currentEnergy = 0;

            // count the times the player drops into red health
            if (currentEnergy == 1)
                PlayerSettingManager.Instance.Player(HSGlobals.GameGlobals.PlayerNumber).CurrentLevelAggregates.NoOfTimesInRedHealth++;

            // finish updating energy
            PlayerSettingManager.Instance.Player (HSGlobals.GameGlobals.PlayerNumber).CurrentEnergy = currentEnergy;
			HSGlobals.GameGlobals.gameEvent.SendEnergyGaugeEvent (currentEnergy);

			// start counting
			_LastHitTime = Time.time;

			// ship crunching effect
			SentinelRender.instance.AnimateShipGrind(HSGlobals.GameGlobals.CollisionContact.ContactCentre);
			SentinelRender.instance.AnimateCollision();

			// screen jolt
			if (_gameCamera != null) {
				_gameCamera.Shake (10);
			}

			// controller vibrate
			ControllerHelper.Base().VibrateStart(VibrateIntensity.Gentle);

			// energy gauge effect
			if (_energyGauge != null) {
				_energyGauge.AnimateEnergyGaugeJump ();
				_energyGauge.DrawEnergyGauge ();
			}

			return true;
		}

		return false;
	}

	public void AnimateSentinelShock(){
		// screen jolt
		if (_gameCamera != null) {
			_gameCamera.Shake (12);
		}

        FinishPerimiterCollisionTime();

        _curtainRender.AnimateRed (10);

		// render collision
		Sequence animSequence = DOTween.Sequence ();
		animSequence.AppendCallback (delegate() {
			SentinelRender.instance.CurrentShipState = SentinelRender.ShipState.ElectricCollision;
		});
		animSequence.AppendInterval(0.125f);
		animSequence.AppendCallback (delegate() {
			SentinelRender.instance.CurrentShipState = SentinelRender.ShipState.Normal;
		});
		animSequence.Play ();
	}

	private HSGlobals.GameGlobals.CollisionContact DetermineCollisionContact(int xContact, int yContact){
		HSGlobals.GameGlobals.CollisionContact contactPoint = HSGlobals.GameGlobals.CollisionContact.ContactNone;
		if (xContact != 0) {
			// For side contacts the grind side follows the sentinel's facing direction, not the
			// sign of the normal.
			contactPoint = (_sentinelMotion.CurrentDirection == SentinelMotion.Direction.Left) ? HSGlobals.GameGlobals.CollisionContact.ContactLeft : HSGlobals.GameGlobals.CollisionContact.ContactRight;
		} else if (yContact != 0) {
			contactPoint = (yContact > 0) ? HSGlobals.GameGlobals.CollisionContact.ContactTop : HSGlobals.GameGlobals.CollisionContact.ContactBottom;
		}

		return contactPoint;
	}

	public void OnPerimiterCollision(Collider2D col){
		// don't do this while we are dead
		if (!_gameplayManager.IsUnderPlayerControl)
			return;

		// only for a small period after being hit
		if (!HasLastCollisionTimeTimeElapsed)
			return;

		// Invincible times
		if (IsInvincible)
			return;

		// only trigger when not boosting
		if (_sentinelMotion.IsBoosting)
			return;

		// only trigger when not rolling
		if (_sentinelMotion.IsRolling)
			return;

		bool runCollisionTime = false;

		// always run option - due to health state, on last life
		if (!runCollisionTime && PlayerSettingManager.Instance.Player (HSGlobals.GameGlobals.PlayerNumber).CurrentEnergy == 1) {
			runCollisionTime = true;
		}
		
		if (runCollisionTime)
			StartCoroutine (RunPerimiterCollisionTime());
	}

	private IEnumerator RunPerimiterCollisionTime(){
		
		// If a slow-motion run is already active, this waits one frame and then restarts it, which
		// resets the collision timer and the zoom.
		if (_inCollisionTime) {
			yield return new WaitForEndOfFrame ();
		}

		_inCollisionTime = true;
		_LastCollisionTimeTime = Time.time;

		float finalTimeScale = 0.35f;

		// Time.timeScale is global, so the whole game slows to 35% until
		// FinishPerimiterCollisionTime resets it to 1.
		Time.timeScale = finalTimeScale;
		_gameCamera.Zoom (0, 75, PerimiterCollisionTimeDuration);

		// WaitForSeconds uses scaled time, so at a time scale of 0.35 the default 0.25s lasts
		// about 0.71s of real time, unless a hit ends it sooner.
		yield return new WaitForSeconds(PerimiterCollisionTimeDuration);

		FinishPerimiterCollisionTime ();
	}

	/// <summary>
	/// This is also called on every hit and every shock, so it resets time scale and zoom even when
	/// no slow-motion effect is running.
	/// </summary>
	private void FinishPerimiterCollisionTime(){
		// cancel it
		Time.timeScale = 1f;
		_gameCamera.Zoom (0, _gameCamera.StandardSize, PerimiterCollisionTimeDuration);
		_inCollisionTime = false;
	}

	/// <summary>
	/// A null stat means the object has no audience participant, so nothing is credited or shown.
	/// </summary>
	private void MixerEnemyScored(MixerPlayerStat mixerPlayer, int damageAchieved){
		if (mixerPlayer == null)
			return;
		
		mixerPlayer.HitCount += damageAchieved;

		AnimateNameTag (mixerPlayer.NameTagText, ColourHelper.RGBToUnity (0, 255, 0));
	}

	public void AnimateNameTag(string nameTagText, Color tagColour){
		
		if (_NameTagPrefab == null)
			return;
		
		// Only the exact empty string is skipped; a null tag text reaches UpdateText.
		if (nameTagText == string.Empty)
			return;

		NameTag nameTag = (NameTag)Instantiate (_NameTagPrefab);
		nameTag.transform.position = this.transform.position;
		nameTag.TagColour = tagColour;
		nameTag.UpdateText (nameTagText);
		nameTag.ApplyFadeOut (0.5f, 2f, 2f);
	}

	private void ProcessMixerDodge(){
		// Dodges are recorded for the host only while the audience mixer is on.
		if (!_gameplayManager.IsMixerOn)
			return;

		// get updated scores
		_gameplayManager.MixerHostStat.RecordDodge();

		// send host scores
		_gameplayManager.MixerHostScoreUpdate ();
	}
}
