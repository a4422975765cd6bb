/*
 * Drives an enemy that wanders near the player, fires pooled lasers and plays a long destruction
 * sequence. FixedUpdate picks random targets while SentinelRender.instance is within
 * DetectionRadius. _allowMove works as a lock, so only one movement coroutine runs at a time, and
 * StartMove(float) must be called before the enemy moves at all. Update fires bursts at random
 * intervals. Damage reactions scale with the Armour component's damagePercent (flesh shots, surge,
 * boss-run coins). Destruction stops movement, spawns beams and explosions, fades the curtain,
 * sets HasTerminated and destroys the object.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using DG.Tweening;

using static HSGlobals.GameGlobals;

public class AlienoidMaster : MonoBehaviour
{
    public int HitScore = 1;
    public float DetectionRadius = 250f;
    public float Speed = 150f;
    public float LazerFireRate = 0.25f;
    /// <summary>
    /// Re-rolled on every read, so callers store it in _moveRate to keep one interval per move.
    /// </summary>
    private float MoveRate { get { return Random.Range(0.35f, 0.7f); } }
    
    private bool HasLastMoveTimeElapsed
    {
        get {
            // A _LastMoveTime of 0 means no wait is pending; MoveStop resets it so the next
            // allowed FixedUpdate can move at once.
            if (_LastMoveTime == 0) return true;
            if ((Time.time - _LastMoveTime) > _moveRate) return true;
            return false;
        }
    }

    public bool HasLastFireTimeElapsed {
        get{
            if (_LastFireTime == 0) return true;
            // _nextLazerFireTime is re-rolled by each FireLazer call, so the gaps between bursts
            // vary.
            if ((Time.time - _LastFireTime) > _nextLazerFireTime) return true;
            return false;
        }
    }
    
    private bool IsInDetectionRadius 
    {
        get { return SpriteHelper.DistanceToLocation(transform, SentinelRender.instance.transform.position) < DetectionRadius; }    
    }
    
    public bool IsInMotion 
    {
        get{ 
            // False until StartMove(float) fires, and also during each movement coroutine's wait,
            // because MoveToLocation clears _allowMove.
            if (!_allowMove) return false;
            if (_isExploding) return false;
            return true;
        }
    }
    
    public bool IsDestroyed { 
        get {
            // Without an Armour component the enemy never reports destroyed, so FireLazer is not
            // blocked by this check.
            if (HasArmour) return _armour.destroyed;
            return false;
        }
    }

    public bool HasArmour {
        get{
            if (_armour == null) return false;
            return true;
        }
    }
    
    public float Friction = 0.5f;

    private ColourCycle _colourCycle;
    private SpriteRenderer _renderer;
    private Rigidbody2D _rigidBody;
    private GameplayManager _gameplayManager;
    private Armour _armour;
    private EnemyGauge _enemyGauge;
    private CurtainRender _curtainRender;
    private SoundFxPlayer _soundPlayer;
    private AlienoidFlesh _alienoidFlesh;
    private PoolBuilder _lazerPool;

    private float _nextLazerFireTime;
    private bool _allowMove = false;
    private bool _isExploding = false;
    private bool _inHitShake = false;
    private float _moveRate = 0.25f;
    private bool _hasTerminated;
    private Vector3 _originalScale;

    public bool HasTerminated {
        get { return _hasTerminated; }
    }
    
    public GameObject ExplosionBeamPrefab;
    public ExplosionEffect DestroyedExplosionEffect;
    
    private float _LastMoveTime = 0;
    private float _LastFireTime = 0;
    
    /// <summary>
    /// _allowMove starts false, so nothing moves until this delayed call runs.
    /// </summary>
    public void StartMove(float afterDelay)
    {
        DOVirtual.DelayedCall(afterDelay, () => {
            _allowMove = true;
        });
    }

	private void Awake()
	{
        GameObject gameplayManagerRef = GameObject.FindGameObjectWithTag(GameObjectTags.Game);
        if (gameplayManagerRef != null) _gameplayManager = gameplayManagerRef.GetComponent<GameplayManager>();
            
        _soundPlayer = AudioUtils.GetSoundFxPlayer();
        _rigidBody = GetComponent<Rigidbody2D>();
        _armour = GetComponent<Armour>();
        _enemyGauge = GetComponent<EnemyGauge>();
        _colourCycle = GetComponent<ColourCycle>();
        _renderer = GetComponent<SpriteRenderer>();
        _alienoidFlesh = GetComponent<AlienoidFlesh>();
        
        GameObject curtainRef = GameObject.FindGameObjectWithTag(GameObjectTags.Curtains);
        if (curtainRef != null) _curtainRender = curtainRef.GetComponentInChildren<CurtainRender>();
        
        var poolBuilders = GetComponents<PoolBuilder>();
        foreach (PoolBuilder builder in poolBuilders)
        {
            // Picks the pool by its prefab name. If several match, the last one wins; with no
            // match FireLazer does nothing.
            if (builder._poolabeGameObject.name == "Lazer-Line") _lazerPool = builder;
        }
        
        // Captured once so hit-shake scaling always returns to this size instead of compounding.
        _originalScale = transform.localScale;
	}
    
	private void Update()
	{        
        if (HasLastFireTimeElapsed && IsInDetectionRadius) FireLazer();     
	}
    
	private void FixedUpdate()
	{
        // Runs before the motion checks, so an enemy drifting outside the bounds is stopped even
        // while it waits or explodes.
        CheckWorldBounds();

        if (!IsInMotion) return;
        if (_isExploding) return;
        
        if (HasLastMoveTimeElapsed) {
            if (IsInDetectionRadius) {
                MoveToLocation(GenerateNewMoveLocation());
            }else{
                // Leaving the detection radius halts the enemy where it is until the player comes
                // back.
                MoveStop();
            }               
        }
	}
    
    private void LateUpdate()
    {
        if (_enemyGauge != null)
        {
            _enemyGauge.UpdatePosition(gameObject.transform.position);
        }
    }
    
    private void CheckWorldBounds()
    {
        // Stops only when the enemy is past a bound and still heading further out. Vertical limits
        // are scaled to 75%, e.g. maxBounds.y 400 stops upward motion beyond y 300.
        if ((transform.position.x < GameWorld.instance.minBounds.x && _rigidBody.velocity.x < 0) ||
            (transform.position.x > GameWorld.instance.maxBounds.x && _rigidBody.velocity.x > 0) ||
            (transform.position.y < GameWorld.instance.minBounds.y * 0.75f && _rigidBody.velocity.y < 0) ||
            (transform.position.y > GameWorld.instance.maxBounds.y * 0.75f && _rigidBody.velocity.y > 0)){
                MoveStop();   
            }
    }

    /// <summary>
    /// With even odds, X is either within 50 units to the right of SentinelRender.instance
    /// (anywhere in the world if there is none) or anywhere across the world.
    /// </summary>
    private Vector3 GenerateNewMoveLocation()
    {
        float generateX = 0;
        if (Random.Range(0, 2) == 0)
        {
            if (SentinelRender.instance != null) {
                generateX = Random.Range(SentinelRender.instance.transform.position.x, SentinelRender.instance.transform.position.x + 50f);
            }else{      
                generateX = Random.Range(GameWorld.instance.minBounds.x, GameWorld.instance.maxBounds.x);
            }
        }
        else
        {
            generateX = Random.Range(GameWorld.instance.minBounds.x, GameWorld.instance.maxBounds.x);
        }
        
        float generateY = 0;
        // The first branch spans from 25% of minBounds.y to 65% of maxBounds.y, e.g. -100 to 260
        // with bounds of ±400. The second uses both limits from minBounds.y, e.g. -100 and -260.
        if (Random.Range(0, 2) == 0)
        {
            generateY = Random.Range(GameWorld.instance.minBounds.y * 0.25f, GameWorld.instance.maxBounds.y * 0.65f);
        }
        else
        {
            generateY = Random.Range(GameWorld.instance.minBounds.y * 0.25f, GameWorld.instance.minBounds.y * 0.65f);
        }
        
        return new Vector3(generateX, generateY);
    }
    
    private void MoveToLocation(Vector3 toLocation)
    {
        // Acts as a lock: clearing _allowMove stops FixedUpdate from launching a second coroutine
        // until this one re-enables it.
        if (!_allowMove) return;
        _allowMove = false;

       StartCoroutine(StartMove(toLocation));
    }

    IEnumerator StartMove(Vector3 toLocation)
    {
        // One time in five the enemy halts before moving; otherwise drag is set so the previous
        // velocity eases off during the wait.
        if (Random.Range(0, 5) == 0) MoveStop();
        else ApplyFriction(Friction);
        
        yield return new WaitForSeconds(Random.Range(0.25f, 2f));
        
        // Heads toward the target at 25% to 150% of Speed, e.g. 37.5 to 225 with Speed 150.
        Vector3 targetVector = (toLocation - transform.position).normalized * (Random.Range((Speed * 0.25f), Speed * 1.5f));
        _rigidBody.velocity = targetVector;
        
        // The timer and a fresh interval are set before unlocking, so FixedUpdate waits 0.35 to
        // 0.7 s before the next move.
        _LastMoveTime = Time.time;
        _moveRate = MoveRate;
        _allowMove = true;

    }
        
    private void MoveStop(){
        if (_rigidBody.velocity.magnitude != 0) {
            _rigidBody.velocity = new Vector3(0, 0, 0);
        }        
        
        // Zeroing the timer makes HasLastMoveTimeElapsed true immediately, so the next allowed
        // FixedUpdate picks a new move.
        _LastMoveTime = 0;
        _moveRate = MoveRate;
    }

    private void ApplyFriction(float drag)
    {
        _rigidBody.drag = drag;
    }
    
    private void OnTakeDamage()
    {
        if (_isExploding) return;
         
        // In a boss battle each hit counts toward the player's multiplier.
        if (_gameplayManager.CurrentState == GameplayManager.GameplayState.BossBattle) {
            PlayerSettingManager.Instance.Player(HSGlobals.GameGlobals.PlayerNumber).CurrentMultiplier.TargetDestroyed(1);
        }
        
        if (ScoreHandler.instance != null)
        {
            ScoreHandler.instance.UpdateScore(HitScore);
        }

        if (_enemyGauge != null)
        {
            _enemyGauge.Display(_renderer.bounds, _armour.damagePercent);
        }

        _soundPlayer.Play("AlienoidHit");

        AnimateHitExplosion();
        AnimateHitShake();

        // The thresholds are cumulative: at 50% or more, every hit triggers both flesh fire and
        // the surge.
        if (_armour.damagePercent >= 25f) FireFlesh();
        if (_armour.damagePercent >= 50f) TriggerSurge();
        
        // A bonus drops only when damagePercent lands exactly on a multiple of 10 below 100, e.g.
        // 30 gives level 3. A value of 0 also passes, with level 0.
        if (_gameplayManager.IsBossRunMode && (_armour.damagePercent < 100d) && (_armour.damagePercent % 10d == 0))
        {
            GenerateBossRunBonus((int)(_armour.damagePercent * 0.1f));
        }
    }
    
    private void GenerateBossRunBonus(int valueLevel)
    {
        // Integer Random.Range excludes the upper bound, so 2 to 5 coins spawn.
        var coinCount = Random.Range(2, 6);

        for (var i = 0; i < coinCount; i++)
        {
            var powerObj = SpriteHelper.CreateGameObjectFromPrefabResource(GamePrefabs.instance.PowerUpBonus, transform.position);
            var powerUp = powerObj.GetComponent<PowerUp>();
            powerUp.BouncingPowerUp = true;
            powerUp.AllowCollectionDelay = 0.1f;
            powerUp.SetBossRunBouncingScore(valueLevel);
            powerUp.ApplyImpulse(500, 2000);
            powerUp.SetTimeout(7);
        }
        
        // Levels 6 to 9 get a one-in-three chance of an extra mega bonus.
        if (valueLevel > 5 && Random.Range(0, 3) == 0)
        {
            GenerateMegaBonus();
        }
    }
    
    public void GenerateMegaBonus()
    {
        var megaObj = SpriteHelper.CreateGameObjectFromPrefabResource(GamePrefabs.instance.PowerUpMegaBonus, transform.position);
        var megaPowerUp = megaObj.GetComponent<PowerUp>();
        megaPowerUp.BouncingPowerUp = true;
        megaPowerUp.AllowCollectionDelay = 0.1f;
        megaPowerUp.SetBouncingScore1000();
        megaPowerUp.ApplyImpulse(500, 1000);
        megaPowerUp.SetTimeout(10);
    }

    private void OnDestroyed()
    {
        // The guard lets repeated destruction notifications start the termination sequence only
        // once.
        if (_isExploding) return;
        
        _isExploding = true;   
        
        // _isExploding also keeps IsInMotion false, so FixedUpdate cannot restart movement after
        // this stop.
        MoveStop();
        _colourCycle.StopColourCycle();
        StartCoroutine(AnimateTermination(0f));
    }
    
    private void AnimateHitExplosion()
    {
        // Half of all hits show no burst; the rest spawn one or two random particle explosions.
        if (Random.Range(0, 2) == 0) return;
        
        var count = Random.Range(1, 3);
  
        for (var i = 0; i < count; i++) {
            switch (Random.Range(0, 3))
            {            
                case 0:
                    GroundExplosion.CreateExplosion(_renderer, GroundExplosion.ParticleAnimationType.FireSmall, true);
                    break;
                case 1:
                    GroundExplosion.CreateExplosion(_renderer, GroundExplosion.ParticleAnimationType.HunterHit, true);
                    break;
                case 2:
                    GroundExplosion.CreateExplosion(_renderer, GroundExplosion.ParticleAnimationType.SingleRed, true);
                    break;
                default: break;
            }
        }
    }
    
    private void AnimateHitShake()
    {
        // Hits during a running shake are ignored, so scale tweens don't overlap.
        if (_inHitShake) return;
        _inHitShake = true;
     
        transform.DOShakePosition(0.25f, 3f, 15, 90f, false, false);
        
        // Squash-and-stretch around _originalScale lasts about 0.8 s: 0.15 + 0.15 + 0.25 (the
        // longer Y tween of the third step) + 0.25. The flag clears when the whole sequence ends.
        Sequence shakeSequence = DOTween.Sequence();
        shakeSequence.Append(transform.DOScaleX(_originalScale.x * 1.25f, 0.15f));
        shakeSequence.Join(transform.DOScaleY(_originalScale.y * 0.6f, 0.15f));
        shakeSequence.Append(transform.DOScaleX(_originalScale.x * 0.6f, 0.15f));
        shakeSequence.Join(transform.DOScaleY(_originalScale.y * 1.25f, 0.15f));
        shakeSequence.Append(transform.DOScaleX(_originalScale.x * 1f, 0.2f));
        shakeSequence.Join(transform.DOScaleY(_originalScale.y * 0.7f, 0.25f));
        
        shakeSequence.Append(transform.DOScale(_originalScale, 0.25f)).OnComplete(() => 
        {
            _inHitShake = false;
        });
    }
    
    IEnumerator AnimateTermination(float delay)
    {        
        // Timeline from the call: shaking for 3.5 s, six beams spaced 0.5 s apart, a curtain fade
        // to white at 3 s, then at 3.75 s explosions, object destruction and a fade back in.
        yield return new WaitForSeconds(delay);
        
        float shakeDuration = 3.5f;
        
        transform.DOShakePosition(shakeDuration, new Vector3(1.25f, 1.25f, 0f), 15, 90f, false, false);
        transform.DOShakeScale(shakeDuration, new Vector3(0.35f, 0.35f, 0f), 10, 90f, false);
        
        CreateBeams();
        HyperSentinel.Controller.ControllerHelper.Base().VibrateStart(HyperSentinel.Controller.VibrateIntensity.Extreme);
      
        yield return new WaitForSeconds(3f);
        
        _curtainRender.FadeOut(0.2f, 0.75f, ColourHelper.WhiteColour);
        
        yield return new WaitForSeconds(0.75f);
        
        AnimateExpliosionSet(_renderer, 30);
        CreateFinalExplosion();   
        // All six beams exist by this point, since the last one is created 2.5 s in, before this
        // 3.75 s point.
        _beams.ForEach(b => { Destroy(b); });
        
        _curtainRender.FadeIn(0.1f);            
        // HasTerminated becomes true about 0.1 s before CreateFinalExplosion's delayed call
        // destroys the object.
        _hasTerminated = true;
    }
    
    private void AnimateExpliosionSet(SpriteRenderer targetRenderer, int loops)
    {
        // Spawns one random explosion per loop over the target renderer, each using one of three
        // particle types.
        for (var i = 0; i < loops; i++) {
            switch (Random.Range(0, 3))
            {
                case 0:
                    GroundExplosion.CreateExplosion(targetRenderer, GroundExplosion.ParticleAnimationType.Smoke3, true, 4f);
                    break;
                case 1:
                    GroundExplosion.CreateExplosion(targetRenderer, GroundExplosion.ParticleAnimationType.FireSmall, true, 4f);
                    break;
                case 2:
                    GroundExplosion.CreateExplosion(targetRenderer, GroundExplosion.ParticleAnimationType.HunterHit, true, 4f);
                    break;
                default: break;      
            }
        }
    }
    
    private void CreateFinalExplosion()
    {
        ExplosionEffect explosionObject = Instantiate(DestroyedExplosionEffect) as ExplosionEffect;
        explosionObject.gameObject.transform.position = gameObject.transform.position;
        explosionObject.SetScale(2f);
        explosionObject.Animate();     
        _soundPlayer.Play("ExplosionTechno");
        
        // DOVirtual delayed calls are not tied to this object, so the explosion's removal at 0.5 s
        // still runs after this object is destroyed at 0.1 s.
        DOVirtual.DelayedCall(0.1f, () => {
            Destroy(this.gameObject);                        
        });

        DOVirtual.DelayedCall(0.5f, () => {
            Destroy(explosionObject.gameObject);
        });
    }
    
    /// <summary>
    /// Beams spawned during termination, kept so they can be destroyed with the final explosion.
    /// </summary>
    private List<GameObject> _beams = new List<GameObject>();
    
    private void CreateBeams()
    {
        // Six fixed angles, with each beam starting 0.5 s after the previous one.
        float[] angles = new float[] { 0f, 15f, 90f, 135f, 190f, 285f };
        float delay = 0f;
        
        for (var i = 0; i < 6; i++) {
            StartCoroutine(CreateBeam(delay, angles[i]));
            delay += 0.5f;
        }
    }
    
    IEnumerator CreateBeam(float waitDuration, float angle)
    {
        yield return new WaitForSeconds(waitDuration);
        
        GameObject beam = Instantiate(ExplosionBeamPrefab) as GameObject;
        beam.transform.position = transform.position;
        // A zero-duration additive rotation applies the angle on top of the prefab's own rotation.
        beam.transform.DOLocalRotate(new Vector3(0f, 0f, angle), 0f, RotateMode.LocalAxisAdd);
        
        ExplosionBeamAnimator animator = beam.GetComponent<ExplosionBeamAnimator>();
        animator.BeamColour = ColourHelper.WhiteColour;
        animator.ScaleXDuration = 0.35f;
        animator.ScaleYDuration = 0f;
        // Twice the camera width, so each beam is longer than the visible scene.
        animator.ScaleXTo = CameraHelper.SceneCameraBounds.size.x * 2f;
        animator.ScaleYTo = 1.25f;
        animator.Animate(); 
        _beams.Add(beam);
    }
    
    private void FireLazer(){

        if (IsDestroyed) return;
        if (_lazerPool == null) return;
        // The pool must exist, have a size and currently have a free object before any timer is
        // reset.
        if (_lazerPool._poolSize == 0) return;
        if (!_lazerPool.IsAnyAvailable) return;
        
        _LastFireTime = Time.time;
        // The next gap is 25% to 175% of LazerFireRate, e.g. 0.0625 to 0.4375 s for the default
        // 0.25.
        _nextLazerFireTime = Random.Range(LazerFireRate * 0.25f, LazerFireRate * 1.75f);
        
        // One to four shots. If the pool runs out mid-burst, the remaining shots are skipped.
        var burstCount = Random.Range(1, 5);
        
        for(var i = 0; i < burstCount; i++){
            
            GameObject lazerObject = _lazerPool.GetObjectFromPool();
            
            if (lazerObject != null) {
                TrailRenderer trailRenderer = lazerObject.GetComponentInChildren<TrailRenderer>();
                // Clearing the trail stops a reused object from drawing a streak from where it
                // last was.
                if (trailRenderer != null) trailRenderer.Clear();
                
                StretchAndFade stretchParticle = lazerObject.GetComponent<StretchAndFade>();
                if (stretchParticle != null) stretchParticle.Run();
                
                EnemyFire enemyFire = lazerObject.GetComponent<EnemyFire>();
                if (enemyFire != null) {
                    Vector3 staringPos = transform.position;
                    // Spawns at the sprite's left edge, at a random height within 75% of its
                    // half-height above or below centre.
                    staringPos.x -= _renderer.bounds.extents.x;
                    staringPos.y += _renderer.bounds.extents.y * Random.Range(-0.75f, 0.75f);
                    lazerObject.transform.position = staringPos;
                    
                    _soundPlayer.Play("Lazer7");
                    
                    // Always fires straight left along -x.
                    Vector3 targetVector = new Vector3(-1f, 0f);
                    enemyFire.Fire(targetVector);
                }
            }
        }
    }

    private void FireFlesh()
    {
        if (_alienoidFlesh == null) return;
        
        // Rate limiting is left to the flesh component's own timer.
        if (_alienoidFlesh.HasLastFireTimeElapsed) _alienoidFlesh.Fire();
    }
    
    private void TriggerSurge()
    {
        // Assigns only when the state differs, so repeated hits past 50% leave it unchanged.
        if (SurgeManager.instance.CurrentState != SurgeManager.SurgeState.AlienoidSurge) SurgeManager.instance.CurrentState = SurgeManager.SurgeState.AlienoidSurge;
    }
}
