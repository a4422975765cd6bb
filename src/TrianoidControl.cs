/*
 * Drives one enemy through its movement cycle and combat reactions. MoveIntoView tweens it to the
 * vertical centre line, and it then switches to TrackPlayer, where separate DOTween loops on X and
 * Y keep choosing random destinations inside the world bounds. While tracking, Update turns the
 * body and shadow toward the current destination. It fires front lasers, and rear lasers once
 * half-damaged, whenever the SentinelRender instance sits in the matching cone. OnTakeDamage
 * handles scoring, hit effects, the gauge and boss-run bonuses, and OnDestroyed stops movement and
 * runs the Explode coroutine. The _isExploding flag gates Update, damage handling and repeat
 * destruction once that begins.
 */
using System.Collections;
using DG.Tweening;
using HSGlobals;
using UnityEngine;
using UnityEngine.Serialization;

/// <summary>
/// Needs a direct child named Body with a SpriteRenderer, and an Armour on this object, because
/// Update, the detection properties and the damage handlers read them without null checks.
/// </summary>
public class TrianoidControl : MonoBehaviour {
  // ------------------------------------------------------------------------------------------

  private enum DamageLevelPercentTrigger {
    /// <summary>
    /// Values are damage percentages; casting to float compares them with Armour.damagePercent, so
    /// 50 unlocks rear fire and 75 starts the smoke.
    /// </summary>
    Phase2   = 50,
    Critical = 75
  }

  /// <summary>
  /// Stationary kills the tweens, MoveIntoView runs the centre-line tween, and TrackPlayer starts
  /// the random X and Y loops; only TrackPlayer turns and fires in Update.
  /// </summary>
  private enum MoveState {
    Stationary,
    MoveIntoView,
    TrackPlayer
  }

  /// <summary>
  /// Instantiated by Explode, and that instance is itself destroyed 0.5 s after this object goes.
  /// </summary>
  public ExplosionEffect DestroyedExplosionEffect;
  /// <summary>
  /// Spawned three times at random points within the body's sprite bounds while exploding.
  /// </summary>
  public GameObject      ExplosionStar4;

  GameObject     _body;
  GameObject     _shadow;
  Rigidbody2D    _rigidBody;
  SpriteRenderer _renderer;
  Armour         _armour;
  SoundFxPlayer  _soundPlayer;
  EnemyGauge     _enemyGauge;
  GameplayManager _gameplayManager;
  /// <summary>
  /// Hit flash overlay, enabled only for the length of AnimateHit.
  /// </summary>
  _2dxFX_Color   _colourMask;
  /// <summary>
  /// Matched in Awake by the name of each PoolBuilder's pooled prefab; stays null if none matches,
  /// which turns the matching fire method into a no-op.
  /// </summary>
  PoolBuilder    _frontLazerPool;
  PoolBuilder    _rearLazerPool;
  ParticleSystem _smoke;

  /// <summary>
  /// Set by OnDestroyed and never cleared afterwards.
  /// </summary>
  bool  _isExploding;
  /// <summary>
  /// Aim and turn target for X: it holds the X tween's destination while moving, then the
  /// SentinelRender X during the pause between moves. _destinationY holds the latest Y tween
  /// destination.
  /// </summary>
  float _destinationX;
  float _destinationY;
  /// <summary>
  /// Kept so MoveStop can kill the running X and Y tweens.
  /// </summary>
  Tweener _moveX;
  Tweener _moveY;

  MoveState _currentMoveState;

  [FormerlySerializedAs("MinMoveDurationX")]
  public  float MinXMoveDuration = 3f;

  [FormerlySerializedAs("MaxMoveDurationX")]
  public  float MaxXMoveDuration = 8f;

  [FormerlySerializedAs("MinMoveDistanceX")]
  public  float MinXMoveDistance = 200f;

  [FormerlySerializedAs("MinMoveDuration")]
  public  float MinYMoveDuration = 3f;

  [FormerlySerializedAs("MaxMoveDuration")]
  public  float MaxYMoveDuration = 10f;

  [FormerlySerializedAs("MinMoveDistance")]
  public  float MinYMoveDistance = 20f;

  [FormerlySerializedAs("TimeBetweenFire")]
  public  float FireRate = 0.5f;

  public  float RearFireRate = 0.15f;
  /// <summary>
  /// Maximum distance to the SentinelRender instance, shared by the front and rear cones.
  /// </summary>
  public  float DetectionRadius = 175f;
  public  int   HitScore = 3;

  /// <summary>
  /// Zero means never fired, which the elapsed properties treat as ready.
  /// </summary>
  float _LastFireTime = 0f;
  float _LastRearFireTime = 0f;

  /// <summary>
  /// Example: with FireRate 0.5 and the last volley at 10.0 s, this gives false at 10.4 s and true
  /// at 10.6 s. The comparison is strict, so exactly 0.5 s later is still false.
  /// </summary>
  bool HasLastFireTimeElapsed {
    get {
      if (_LastFireTime == 0f) {
        return true;
      }

      if (Time.time - _LastFireTime > FireRate) {
        return true;
      }

      return false;
    }
  }

  bool HasLastRearFireTimeElapsed {
    get {
      if (_LastRearFireTime == 0f) {
        return true;
      }

      if (Time.time - _LastRearFireTime > RearFireRate) {
        return true;
      }

      return false;
    }
  }

  /// <summary>
  /// True only when the sentinel is closer than DetectionRadius and lies ahead. With rotation z
  /// within 20° of 0 its x must be smaller than ours, and within 20° of 180 it must be larger. Any
  /// other heading returns false, so diagonal headings never fire forward.
  /// </summary>
  bool IsInDetectionRadius {
    get {
      if (_renderer == null || SentinelRender.instance == null) {
        return false;
      }

      bool returnValue = false;

      var distanceToSentinel = SpriteHelper.DistanceToLocation(_renderer.transform, SentinelRender.instance.transform.position);
      if (distanceToSentinel < DetectionRadius) {

        // eulerAngles reports z in the 0 to 360 range, so the window around 0 has to be split into
        // two ranges.
        var eulerRotation = _body.transform.rotation.eulerAngles.z;
        if ((eulerRotation >= 0f && eulerRotation <= 20f) || (eulerRotation >= (360f - 20f) && eulerRotation <= 360f)) {
          returnValue = SentinelRender.instance.transform.position.x < _renderer.transform.position.x;
        }

        if (eulerRotation >= (180f - 20f) && eulerRotation <= (180f + 20f)) {
          returnValue = SentinelRender.instance.transform.position.x > _renderer.transform.position.x;
        }
      }

      return returnValue;
    }
  }

  /// <summary>
  /// Mirror of the front test with a wider 45° window and reversed sides. Facing near 0 requires
  /// the sentinel at larger x, and facing near 180 requires smaller x, which places it behind the
  /// body.
  /// </summary>
  bool IsInRearDetectionRadius {
    get {
      if (_renderer == null || SentinelRender.instance == null) {
        return false;
      }

      bool returnValue = false;

      var distanceToSentinel = SpriteHelper.DistanceToLocation(_renderer.transform, SentinelRender.instance.transform.position);
      if (distanceToSentinel < DetectionRadius) {
        var eulerRotation = _body.transform.rotation.eulerAngles.z;

        if ((eulerRotation >= 0f && eulerRotation <= 45f) || (eulerRotation >= (360f - 45f) && eulerRotation <= 360f)) {
          returnValue = SentinelRender.instance.transform.position.x > _renderer.transform.position.x;
        }

        if (eulerRotation >= (180f - 45f) && eulerRotation <= (180f + 45f)) {
          returnValue = SentinelRender.instance.transform.position.x < _renderer.transform.position.x;
        }
      }

      return returnValue;
    }
  }

  public bool IsDestroyed {
    get { return _armour.destroyed; }
  }

  /// <summary>
  /// Checks the current play state first, so repeated calls neither restart nor re-stop the
  /// particles; does nothing when no ParticleSystem was found.
  /// </summary>
  void SetSmokeState(bool active) {
    if (_smoke == null) {
      return;
    }

    if (active) {
      if (_smoke.isStopped) {
        _smoke.Play();
      }
    } else {
      if (_smoke.isPlaying) {
        _smoke.Stop();
      }
    }
  }

  // ------------------------------------------------------------------------------------------

  void Awake() {
    // Iterates direct children only, so Body and Shadow must sit immediately under this object;
    // _body must be found, since the next lines read components from it.
    foreach (Transform tfm in transform) {
      if (tfm.name == "Body") {
        _body = tfm.gameObject;
      }

      if (tfm.name == "Shadow") {
        _shadow = tfm.gameObject;
      }
    }

    _soundPlayer = AudioUtils.GetSoundFxPlayer();

    _rigidBody = GetComponent<Rigidbody2D>();

    _armour = GetComponent<Armour>();

    _enemyGauge = GetComponent<EnemyGauge>();

    _renderer = _body.GetComponent<SpriteRenderer>();
    _colourMask = _body.GetComponent<_2dxFX_Color>();

    // If two pools share a prefab name, the later one in component order wins.
    var poolBuilders = GetComponents<PoolBuilder>();
    foreach (PoolBuilder pool in poolBuilders) {
      if (pool._poolabeGameObject.name == "FireLong") {
        _frontLazerPool = pool;
      }

      if (pool._poolabeGameObject.name == "EnemyFireCurve") {
        _rearLazerPool = pool;
      }
    }

    // _gameplayManager stays null when no object carries the Game tag, yet the damage and destroy
    // handlers read it without a check.
    GameObject gameObject = GameObject.FindGameObjectWithTag(GameGlobals.GameObjectTags.Game);

    if (gameObject != null) {
      _gameplayManager = gameObject.GetComponent<GameplayManager>();
    }

    // Takes the first ParticleSystem on this object or its children as the damage smoke.
    _smoke = GetComponentInChildren<ParticleSystem>();
  }

  // ------------------------------------------------------------------------------------------

  void Start() {
    // Stops smoke that may auto-play, so it only shows once CheckDamagePercent reaches the
    // critical level.
    SetSmokeState(false);

    _isExploding = false;
  }

  // ------------------------------------------------------------------------------------------

  void Update() {
    // A zero time scale means gameplay is paused, so no turning or firing.
    if (Time.timeScale == 0f) {
      return;
    }

    if (_isExploding) {
      return;
    }

    if (_currentMoveState == MoveState.TrackPlayer) {
      // Re-aims every frame at the current destination, which during an X pause uses the
      // sentinel's captured X.
      RotateToLocation(new Vector3(_destinationX, _destinationY));

      if (IsInDetectionRadius) {
        if (HasLastFireTimeElapsed) {
          Fire();
        }
      }

      // Rear volleys need at least 50 percent damage on top of the rear cone test.
      if (IsInRearDetectionRadius && _armour.damagePercent >= (float)DamageLevelPercentTrigger.Phase2) {
        if (HasLastRearFireTimeElapsed) {
          RearFire();
        }
      }
    }
  }

  // ------------------------------------------------------------------------------------------

  void LateUpdate() {
    // Runs after Update so the gauge follows this frame's position.
    if (_enemyGauge != null) {
      _enemyGauge.UpdatePosition(gameObject.transform.position);
    }
  }

  // ------------------------------------------------------------------------------------------

  void CheckDamagePercent() {
    // Smoke is only switched on here and never off, so it stays once 75 percent is crossed.
    float damagePercent = _armour.damagePercent;
    if (damagePercent >= (float)DamageLevelPercentTrigger.Critical) {
      SetSmokeState(true);
    }
  }

  // ------------------------------------------------------------------------------------------

  public void MoveIntoView() {
    SetNewMoveState(MoveState.MoveIntoView);
  }

  // ------------------------------------------------------------------------------------------

  void SetNewMoveState(MoveState newState) {
    // Each case starts its movement before recording the new state.
    switch (newState) {
    case MoveState.Stationary:
      MoveStop();
      _currentMoveState = newState;
      break;
    case MoveState.MoveIntoView:
      MoveToCentreLine();
      _currentMoveState = newState;
      break;
    case MoveState.TrackPlayer:
      SetNewDirectionX();
      SetNewDirectionY();
      _currentMoveState = newState;
      break;
    }
  }

  // ------------------------------------------------------------------------------------------

  void MoveToCentreLine() {
    // Tweens Y to 0 over 4 s and leaves X alone; completion hands over to TrackPlayer, which
    // starts both random loops.
    transform.DOMoveY(0f, 4f).OnComplete(() => {
        SetNewMoveState(MoveState.TrackPlayer);
      });
  }

  // ------------------------------------------------------------------------------------------

  void CheckWorldBounds() {
    if (transform.position.x < GameWorld.instance.minBounds.x && _rigidBody.velocity.x < 0f ||
        transform.position.x > GameWorld.instance.maxBounds.x && _rigidBody.velocity.x > 0f ||
        transform.position.y < GameWorld.instance.minBounds.y && _rigidBody.velocity.y < 0f ||
        transform.position.y > GameWorld.instance.maxBounds.y && _rigidBody.velocity.y > 0f) {
      MoveStop();
    }
  }

  // ------------------------------------------------------------------------------------------

  void SetNewDirectionX() {
    // Direction rule: at or right of a quarter of maxBounds.x go left, at or left of a quarter of
    // minBounds.x go right, otherwise pick at random. The target is then up to 70% of that side's
    // bound, clamped up to MinXMoveDistance and negated for left moves.
    float duration = Random.Range(MinXMoveDuration, MaxXMoveDuration);

    GameGlobals.HorizontalDirection horizontalDirection = GameGlobals.HorizontalDirection.Left;
    if (transform.position.x >= GameWorld.instance.maxBounds.x * 0.25f) {
      horizontalDirection = GameGlobals.HorizontalDirection.Left;
    } else if (transform.position.x <= -(Mathf.Abs(GameWorld.instance.minBounds.x) * 0.25f)) {
      horizontalDirection = GameGlobals.HorizontalDirection.Right;
    } else {
      horizontalDirection = Random.Range(0, 2) == 0 ? GameGlobals.HorizontalDirection.Left : GameGlobals.HorizontalDirection.Right;
    }

    float xLocation = 0f;
    if (horizontalDirection == GameGlobals.HorizontalDirection.Right) {
      xLocation = Random.Range(0f, GameWorld.instance.maxBounds.x * 0.7f);
      if (xLocation < MinXMoveDistance) {
        xLocation = MinXMoveDistance;
      }

      // Duration is scaled by the share of world width to travel, so short hops finish faster.
      duration = duration * ((xLocation - transform.position.x) / GameWorld.instance.width);
    } else {
      xLocation = Random.Range(0f, Mathf.Abs(GameWorld.instance.minBounds.x) * 0.7f);
      if (xLocation < MinXMoveDistance) {
        xLocation = MinXMoveDistance;
      }

      xLocation = -xLocation;

      // Example: width 1600, x at 250 moving left to -300 covers 550 units, so a base of 6 s
      // becomes 6 × 550 / 1600 ≈ 2.06 s.
      duration = duration * ((transform.position.x - xLocation) / GameWorld.instance.width);
    }

    MoveToLocationX(xLocation, duration);
  }

  // ------------------------------------------------------------------------------------------

  void SetNewDirectionY() {
    // Same scheme as SetNewDirectionX, except the target may reach the full vertical bound rather
    // than 70%, and the duration is scaled by twice VerticalBounds instead of the width.
    float duration = Random.Range(MinYMoveDuration, MaxYMoveDuration);

    GameGlobals.VerticalDirection verticalDirection = GameGlobals.VerticalDirection.Down;
    if (transform.position.y >= GameWorld.instance.maxBounds.y * 0.25f) {
      verticalDirection = GameGlobals.VerticalDirection.Down;
    } else if (transform.position.y <= -(Mathf.Abs(GameWorld.instance.minBounds.y) * 0.25f)) {
      verticalDirection = GameGlobals.VerticalDirection.Up;
    } else {
      verticalDirection = Random.Range(0, 2) == 0 ? GameGlobals.VerticalDirection.Down : GameGlobals.VerticalDirection.Up;
    }

    float yLocation = 0f;
    if (verticalDirection == GameGlobals.VerticalDirection.Up) {
      yLocation = Random.Range(0f, GameWorld.instance.maxBounds.y);
      if (yLocation < MinYMoveDistance) {
        yLocation = MinYMoveDistance;
      }

      duration = duration * ((yLocation - transform.position.y) / (GameWorld.instance.VerticalBounds * 2f));
    } else {
      yLocation = Random.Range(0f, Mathf.Abs(GameWorld.instance.minBounds.y));
      if (yLocation < MinYMoveDistance) {
        yLocation = MinYMoveDistance;
      }

      yLocation = -yLocation;

      duration = duration * ((transform.position.y - yLocation) / (GameWorld.instance.VerticalBounds * 2f));
    }

    MoveToLocationY(yLocation, duration);
  }

  // ------------------------------------------------------------------------------------------

  void MoveToLocationX(float xLocation, float duration) {
    // The trail shows only while an X move runs; WaitForNextXMove hides it again.
    TrailEnable(true);

    _destinationX = xLocation;

    // InOutQuad easing; on completion the X loop pauses through a coroutine instead of choosing a
    // new target at once.
    _moveX = transform.DOMoveX(xLocation, duration).SetEase(Ease.InOutQuad).OnComplete(() => {
        StartCoroutine(WaitForNextXMove());
      });
  }

  // ------------------------------------------------------------------------------------------

  IEnumerator WaitForNextXMove() {
    TrailEnable(false);

    // The aim point switches to the sentinel's X as captured now, so during the 3 s pause Update
    // turns the body toward where the sentinel was.
    _destinationX = SentinelRender.instance.transform.position.x;

    yield return new WaitForSeconds(3f);

    // Restarts the X loop with a fresh random move.
    SetNewDirectionX();
  }

  // ------------------------------------------------------------------------------------------

  void TrailEnable(bool enabled) {
    // Looks the trail up on every call and tolerates its absence.
    var trailRenderer = _body.GetComponentInChildren<TrailRenderer>();
    if (trailRenderer != null) {
      trailRenderer.enabled = enabled;
    }
  }

  // ------------------------------------------------------------------------------------------

  void MoveToLocationY(float yLocation, float duration) {
    _destinationY = yLocation;

    // Linear easing, and completion picks the next Y target immediately with no pause, so vertical
    // drift never stops.
    _moveY = transform.DOMoveY(yLocation, duration).SetEase(Ease.Linear).OnComplete(() => {
        SetNewDirectionY();
      });
  }

  // ------------------------------------------------------------------------------------------

  void MoveStop() {
    // DOTween's Kill does not fire OnComplete by default, so neither tween loop restarts after
    // this.
    if (_moveX != null) {
      _moveX.Kill();
    }

    if (_moveY != null) {
      _moveY.Kill();
    }
  }

  // ------------------------------------------------------------------------------------------

  void RotateToLocation(Vector3 toLocation) {
    // Body and shadow receive identical rotations so the shadow stays aligned with the sprite.
    if (_body != null) {
      SpriteHelper.RotateToLocationTween(_body.transform, toLocation, 0.5f, 180f, RotateMode.Fast);
    }

    if (_shadow != null) {
      SpriteHelper.RotateToLocationTween(_shadow.transform, toLocation, 0.5f, 180f, RotateMode.Fast);
    }
  }

  // ------------------------------------------------------------------------------------------

  void OnTakeDamage() {
    // Hits that land during the explosion are ignored.
    if (_isExploding) {
      return;
    }

    CheckDamagePercent();

		// In a boss battle every hit counts toward the player's multiplier.
		if (_gameplayManager.CurrentState == GameplayManager.GameplayState.BossBattle) {
			PlayerSettingManager.Instance.Player(GameGlobals.PlayerNumber).CurrentMultiplier.TargetDestroyed(1);
		}

    if (ScoreHandler.instance != null) {
      ScoreHandler.instance.UpdateScore(HitScore, false);
    }

    _soundPlayer.Play("Thud", 0f);

    // Hit feedback: random explosions half the time, plus a 0.2 s colour flash.
    AnimateHitExplosion();

    StartCoroutine(AnimateHit(0.2f));

    if (_enemyGauge != null) {
      // The gauge is placed over the body's sprite bounds and shows the current damage percent.
      _enemyGauge.Display(_renderer.bounds, _armour.damagePercent);
    }

    // In boss-run mode a bonus burst drops whenever damage lands exactly on a multiple of 10 below
    // 100, with the tens digit as the level, so 30% gives level 3. A value between steps, such as
    // 35, drops nothing.
    if (_gameplayManager.IsBossRunMode && _armour.damagePercent < 100.0) {
      if ((_armour.damagePercent % 10) == 0) {
        GenerateBossRunBonus((int)(_armour.damagePercent * 0.1f));
      }
    }
  }

  // ------------------------------------------------------------------------------------------

  void GenerateBossRunBonus(int valueLevel) {

    // The integer Random.Range excludes its maximum, so 2 to 6 power-ups spawn.
    int powerUpNumber = Random.Range(2, 7);
    for (int i = 0; i < powerUpNumber; i++) {
      GameObject powerUpGameObject = SpriteHelper.CreateGameObjectFromPrefabResource(GamePrefabs.instance.PowerUpBonus, transform.position);

      PowerUp powerUp = powerUpGameObject.GetComponent<PowerUp>();

      powerUp.BouncingPowerUp = true;
      powerUp.AllowCollectionDelay = 0.1f;
      powerUp.SetBossRunBouncingScore(valueLevel);

      powerUp.ApplyImpulse(500f, 2000f);

      powerUp.SetTimeout(7f);
    }

    // Levels 6 to 9, meaning 60 to 90 percent damage, also get a one-in-three chance of a mega
    // bonus.
    if (valueLevel > 5 && Random.Range(0, 3) == 0) {
      GenerateMegaBonus();
    }
  }

  // ------------------------------------------------------------------------------------------

  public void GenerateMegaBonus() {
    // Spawns a single mega power-up with a 1000-point bouncing score and a longer 10 s timeout
    // than the regular bonus.
    GameObject powerUpMegaBonus = SpriteHelper.CreateGameObjectFromPrefabResource(GamePrefabs.instance.PowerUpMegaBonus, transform.position);

    PowerUp powerUp = powerUpMegaBonus.GetComponent<PowerUp>();

    powerUp.BouncingPowerUp = true;
    powerUp.AllowCollectionDelay = 0.1f;

    powerUp.SetBouncingScore1000();

    powerUp.ApplyImpulse(500f, 1000f);

    powerUp.SetTimeout(10f);
  }

  // ------------------------------------------------------------------------------------------

  void OnDestroyed() {
    if (_isExploding) {
      return;
    }

    // Set first so a second destruction call returns at once.
    _isExploding = true;

    if (_gameplayManager.CurrentState == GameplayManager.GameplayState.BossBattle) {
      if (TargetHandler.instance != null) {
        TargetHandler.instance.TargetDestroyed();
      }
    }

    // Stationary kills both movement tweens so the object holds still while exploding.
    SetNewMoveState(MoveState.Stationary);

    StartCoroutine(Explode());

    GameGlobals.gameEvent.SendEnemyDestroyedEvent(transform.position, EntityType.TrianoidControl);
  }

  // ------------------------------------------------------------------------------------------

  void AnimateHitExplosion() {
    // Half of all hits produce no explosion effect.
    if (Random.Range(0, 2) == 0) {
      return;
    }

    // One or two effects, each picking one of three particle types at random.
    int explosionCount = Random.Range(1, 3);
    for (int i = 0; i < explosionCount; i++) {
      switch (Random.Range(0, 3)) {
      case 0:
        GroundExplosion.CreateExplosion(_renderer, GroundExplosion.ParticleAnimationType.HunterHit,
                                                   true);
        break;
      case 1:
        GroundExplosion.CreateExplosion(_renderer, GroundExplosion.ParticleAnimationType.Fire, true);
        break;
      case 2:
        GroundExplosion.CreateExplosion(_renderer, GroundExplosion.ParticleAnimationType.Smoke2, true);
        break;
      }
    }
  }

  // ------------------------------------------------------------------------------------------

  IEnumerator AnimateHit(float animTime) {
    // Does nothing when the body has no colour mask.
    if (_colourMask == null) {
      yield break;
    }

    _colourMask.enabled = true;

    yield return new WaitForSeconds(animTime);

    _colourMask.enabled = false;
  }

  // ------------------------------------------------------------------------------------------

  IEnumerator Explode() {
    // Two 360° spins of 0.25 s each; the coroutine waits the full 0.5 s before spawning
    // explosions.
    int loops = 2;
    float spinDuration = 0.25f;

    ExplodeSpin(loops, spinDuration);

    _soundPlayer.Play("Eliminated", 0f);

    yield return new WaitForSeconds(spinDuration * (float)loops);

    // Create explosion object
    ExplosionEffect explosionObject = Instantiate(DestroyedExplosionEffect);
    explosionObject.transform.position = this.transform.position;

    // Set colour of explosion object
    ExplosionCircleBlastAnimator animator = explosionObject.GetComponent<ExplosionCircleBlastAnimator>();
    animator.CircleColour = ColourHelper.GreenColour;

    // Animate explosion
    explosionObject.SetScale(3f);
    explosionObject.Animate();

    // Animate green nova stars
    for (int i = 0; i < 3; i++) {
      // Random points inside the body's sprite bounds.
      float xPosition =
        Random.Range(_body.transform.position.x - _renderer.bounds.extents.x, _body.transform.position.x + _renderer.bounds.extents.x);
      float yPosition =
        Random.Range(_body.transform.position.y - _renderer.bounds.extents.y, _body.transform.position.y + _renderer.bounds.extents.y);

      var star4Position = new Vector3(xPosition, yPosition, _body.transform.position.z);

      GameObject star4 = Instantiate(ExplosionStar4);
      star4.transform.position = star4Position;

      var animationScript = star4.GetComponent<ExplosionParticles>();
      if (animationScript != null) {
        animationScript.RunAnimation("ExplosionStar4ColourCycle");
      }
    }

    EnemyExplosion.Create(transform, EnemyExplosion.EnemyExplosionTypes.StarRed);

    _soundPlayer.Play("ExplosionBase", 0f);

    //add explodable
    Explodable explodable = null;

    if (_body != null) {
      explodable = _body.transform.GetComponent<Explodable>();
    }

    if (explodable != null) {
      explodable.explode(dropPowerUp: true);
    }

    // Unity destroys the object at the end of the frame, so the gauge cleanup below still runs.
    Destroy(gameObject);

    if (_enemyGauge != null) {
      _enemyGauge.Destroy();
    }

    // DOTween delayed calls are not tied to this object, so the explosion instance is still
    // removed 0.5 s later.
    DOVirtual.DelayedCall(0.5f, () => { Destroy(explosionObject.gameObject); });
  }

  // ------------------------------------------------------------------------------------------

  void ExplodeSpin(int loops, float spinSpeed) {
    // LocalAxisAdd adds 360° per loop to the current angle, so the body makes full turns from any
    // heading.
    _body.transform.DOLocalRotate(new Vector3(0f, 0f, 360f), spinSpeed, RotateMode.LocalAxisAdd).SetEase(Ease.Linear)
         .SetLoops(loops);
  }

  // ------------------------------------------------------------------------------------------

  void Fire() {
    // These guards return without touching _LastFireTime, so firing is retried on the next frame.
    if (_frontLazerPool == null) {
      return;
    }

    if (_frontLazerPool._poolSize == 0) {
      return;
    }

    if (!_frontLazerPool.IsAnyAvailable) {
      return;
    }

    // The timestamp is set before spawning, so a volley counts even if the pool runs out partway.
    _LastFireTime = Time.time;

    // Two shots: i = 0 sits above the centre and i = 1 below it, each by 75% of the half-height.
    // Both are pushed 85% of the half-width toward the sentinel's side.
    for (int i = 0; i < 2; i++) {
      GameObject laserGameObject = _frontLazerPool.GetObjectFromPool();
      if (laserGameObject != null) {
        EnemyFire enemyFire = laserGameObject.GetComponent<EnemyFire>();

        if (enemyFire != null) {
          float vertOffset = gameObject.transform.position.y +
                             (i == 0 ? _renderer.bounds.extents.y * 0.75f : -(_renderer.bounds.extents.y * 0.75f));
          float xOffset = gameObject.transform.position.x +
                          (SentinelRender.instance.transform.position.x < _body.transform.position.x
                            ? -(_renderer.bounds.extents.x * 0.85f)
                            : _renderer.bounds.extents.x * 0.85f);
          float zDepth = gameObject.transform.position.z;

          // Shots aim at the current destination rather than straight at the sentinel.
          var targetPosition = new Vector3(_destinationX, _destinationY, 0f);

          // determine the angle of the laser shot
          float angle = SpriteHelper.AngleToLocation(targetPosition, gameObject.transform.position);

          // rotate the laser shot offset to the angle
          Vector3 position = new Vector3(xOffset, vertOffset, zDepth) +
                             SpriteHelper.RotateAroundSprite(_body.transform, new Vector3(xOffset, vertOffset, zDepth), angle);

          // Set up the laser shot object - position, rotation, and velocity
          laserGameObject.transform.position = position;
          laserGameObject.transform.rotation = Quaternion.AngleAxis(angle * Mathf.Rad2Deg, Vector3.forward);

          // Passed as the raw offset from this object to the destination.
          var relativeVelocity = targetPosition - gameObject.transform.position;

          enemyFire.Fire(relativeVelocity);

          _soundPlayer.Play("Lazer5", 0f);
        }
      }
    }
  }

  // ------------------------------------------------------------------------------------------

  void RearFire() {
    if (_rearLazerPool == null) {
      return;
    }

    if (_rearLazerPool._poolSize == 0) {
      return;
    }

    if (!_rearLazerPool.IsAnyAvailable) {
      return;
    }

    _LastRearFireTime = Time.time;

    // A single shot, centred vertically and offset half the half-width toward the sentinel's side.
    GameObject laserGameObject = _rearLazerPool.GetObjectFromPool();
    if (laserGameObject != null) {
      EnemyFire enemyFire = laserGameObject.GetComponent<EnemyFire>();

      if (enemyFire != null) {
        float vertOffset = gameObject.transform.position.y;
        float xOffset = gameObject.transform.position.x +
                        (SentinelRender.instance.transform.position.x < _body.transform.position.x
                          ? -(_renderer.bounds.extents.x * 0.5f)
                          : _renderer.bounds.extents.x * 0.5f);
        float zDepth = gameObject.transform.position.z;

        var targetPosition = new Vector3(_destinationX, _destinationY, 0f);

        // determine the angle of the laser shot
        float angle = SpriteHelper.AngleToLocation(gameObject.transform.position, targetPosition);

        // rotate the laser shot offset to the angle
        Vector3 position = new Vector3(xOffset, vertOffset, zDepth) +
                           SpriteHelper.RotateAroundSprite(_body.transform, new Vector3(xOffset, vertOffset, zDepth), angle);

        // Set up the laser shot object - position, rotation, and velocity
        laserGameObject.transform.position = position;
        laserGameObject.transform.rotation = Quaternion.AngleAxis(angle * Mathf.Rad2Deg, Vector3.forward);

        var relativeVelocity = gameObject.transform.position - targetPosition;

        enemyFire.Fire(relativeVelocity);

        _soundPlayer.Play("Lazer6", 0f);
      }
    }
  }
}
