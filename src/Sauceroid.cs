/*
 * Drives a saucer enemy that waits two seconds after Start and then, each physics step, launches
 * itself towards random points while the sentinel is within DetectionRadius, and stops when the
 * sentinel is out of range or the body runs past the world edge. A move runs as a coroutine:
 * _allowMove is cleared while it waits and set again once the velocity is applied, and
 * _LastMoveTime with _moveRate spaces launches apart. OnTakeDamage turns each armour hit into
 * score, hit feedback, gauge display, damage-stage effects and boss run bonuses. OnDestroyed runs
 * once, stops movement and hands off to ExplodeSauceroid, whose 0.5 s callback destroys the beams,
 * the object and the gauge.
 */
using System.Collections;
using DG.Tweening;
using HSGlobals;
using UnityEngine;

public class Sauceroid : MonoBehaviour
{
    private ParticleSystem _sauceroidSmoke;
    private Rigidbody2D _rigidBody;
    private SpriteRenderer _shellRenderer;        
    private Animator _animator;
    private SauceroidAnimation _sauceroidAnimation;
    private GameplayManager _gameplayManager;
    private GameObject _alienoid;
    private Armour _armour;
    private EnemyGauge _enemyGauge;
    private _2dxFX_Color _colourMask;

    /// <summary>
    /// Compared with Armour.damageLevel: reaching 15 blows off the shell and 20 starts the smoke,
    /// and from 15 on hits flash the colour mask instead of firing the animator trigger.
    /// </summary>
    private enum DamageLevelTrigger
    {
        ShellExplosion = 15,
        Critical = 20
    }
    
    public int HitScore = 5;
    public float DetectionRadius = 250f;
    public float Speed = 150f;

    /// <summary>
    /// Movement gate: false until the 2 s delay from Start ends and again while a StartMove
    /// coroutine is pending; IsInMotion and MoveToLocation both read it.
    /// </summary>
    private bool _allowMove;
    private bool _isExploding;
    private GameObject _beamL, _beamR;

    /// <summary>
    /// Time of the last launch; 0 means no interval is running, so HasLastMoveTimeElapsed reports
    /// true at once.
    /// </summary>
    private float _LastMoveTime;

    // random values
    private float MoveRate
    {
        // Rerolled on every read, between 0.35 and 0.7 seconds, so callers copy it into _moveRate
        // to keep one interval fixed.
        get { return Random.Range(0.35f, 0.7f); }
    }
    
    private float _moveRate = 0.25f;

    private bool HasLastMoveTimeElapsed
    {
        get
        {
            // For example, after a launch at 10.0 s with _moveRate 0.5 this is false at 10.4 s and
            // true at 10.6 s; MoveStop writes 0 so the next check passes straight away.
            if (_LastMoveTime == 0f) return true;
            if (Time.time - _LastMoveTime > _moveRate) return true;
            return false;
        }
    }

    private bool IsInDetectionRadius
    {
        get {  return SpriteHelper.DistanceToLocation(transform, SentinelRender.instance.transform.position) < DetectionRadius; }
    }

    public bool IsInMotion
    {
        get
        {
            if (!_allowMove) return false;
            if (_isExploding) return false;
            return true;
        }
    }

    private void SetSmokeState(bool active)
    {
        if (_sauceroidSmoke == null) return;

        if (active)
        {
            // Play and Stop are called only on a change of state, so repeated calls don't restart
            // the particle system.
            if (_sauceroidSmoke.isStopped) _sauceroidSmoke.Play();
        }
        else
        {
            if (_sauceroidSmoke.isPlaying) _sauceroidSmoke.Stop();
        }
    }

    #region Unity
    private void Awake()
    {
        _sauceroidSmoke = GetComponentInChildren<ParticleSystem>();
        GameWorld.instance = GameWorld.instance;
        _rigidBody = GetComponent<Rigidbody2D>();        
        _animator = GetComponent<Animator>();
        _armour = GetComponent<Armour>();
        _enemyGauge = GetComponent<EnemyGauge>();
        SentinelRender.instance = SentinelRender.instance;
        _sauceroidAnimation = GetComponent<SauceroidAnimation>();        

        var gameplayObject = GameObject.FindGameObjectWithTag(HSGlobals.GameGlobals.GameObjectTags.Game);
        if (gameplayObject != null) 
            _gameplayManager = gameplayObject.GetComponent<GameplayManager>();

        // Children are matched by exact name; _colourMask is read from the "Alienoid" child on the
        // next line, so that child has to exist.
        foreach (Transform child in transform)
        {
            if (child.name == "Shell")
                _shellRenderer = child.gameObject.GetComponent<SpriteRenderer>();

            if (child.name == "Alienoid")
                _alienoid = child.gameObject;
                
        }

        _colourMask = _alienoid.GetComponent<_2dxFX_Color>();
    }

    void Start()
    {
        SetSmokeState(false);
        // Until this delayed call fires, IsInMotion is false and FixedUpdate only enforces bounds.
        DOVirtual.DelayedCall(2f, () => { _allowMove = true; });
    }

    void FixedUpdate()
    {
        // Bounds are checked before the motion gate, so a body whose StartMove is still waiting is
        // still stopped at an edge.
        CheckWorldBounds();

        // IsInMotion is false while StartMove waits, so no new target is picked until the pending
        // launch has been applied.
        if (!IsInMotion) return;
        if (_isExploding) return;

        if (HasLastMoveTimeElapsed)
        {
            // Outside the radius MoveStop zeroes velocity and resets the timer, so a launch
            // happens on the first step the sentinel is back in range.
            if (IsInDetectionRadius)
                MoveToLocation(GenerateNewMoveLocation());
            else 
                MoveStop();            
        }

        CheckWorldBounds();        
    }

    void LateUpdate()
    {
        if (_enemyGauge != null)
            _enemyGauge.UpdatePosition(gameObject.transform.position);
    }
    #endregion

    /// <summary>
    /// Generate a location, in the world, a random distance away. 
    /// </summary>
    /// <returns>Returns generated Vector3 positional info.</returns>
    private Vector3 GenerateNewMoveLocation()
    {
        // x spans the full world width, while y lies between 25% and 75% of one vertical bound:
        // with maxBounds.y 100 the upper pick is 25 to 75, and with minBounds.y -100 the lower
        // pick is -25 to -75, so targets keep off the centre line and off the edges.
        float randomX = Random.Range(GameWorld.instance.minBounds.x, GameWorld.instance.maxBounds.x);
        float randomY = 0f;

        // go either for top or bottom - use a "quarter" method - don't wanna move too close to the world bounds
        if (Random.Range(0, 2) == 0)
        {
            //if bounds max is 50, random become somewhere between 25 and 50 (quarter of bounds).
            randomY = Random.Range(GameWorld.instance.maxBounds.y * 0.25f, GameWorld.instance.maxBounds.y * 0.75f); 
        }
        else
        {
            //if bounds max is -50, random become somewhere between -25 and -50 (quarter of bounds).
            randomY = Random.Range(GameWorld.instance.minBounds.y * 0.25f, GameWorld.instance.minBounds.y * 0.75f); 
        }

        return new Vector3(randomX, randomY, 0f);
    }

    private void MoveToLocation(Vector3 toLocation)
    {
        if (!_allowMove) return;
        // Cleared before the coroutine starts so FixedUpdate and further calls skip until
        // StartMove sets it back after the launch.
        _allowMove = false;

        StartCoroutine(StartMove(toLocation));
    }

    private IEnumerator StartMove(Vector3 toLocation)
    {
        // One time in five the body halts before the pause; otherwise it keeps coasting with drag
        // 1.5 slowing it.
        if (Random.Range(0, 5) == 0)
        {
            MoveStop();
        }
        else
        {
            ApplyFriction(1.5f);
        }

        // try paussing, but make sure this doesn't delay new aquisition intercepts.
        yield return new WaitForSeconds(Random.Range(.25f, 2f));

        // Direction is taken from the position after the wait; with Speed 150 the launch speed is
        // 37.5 to 225.
        var targetVector = (toLocation - transform.position).normalized * Random.Range(Speed * .25f, Speed * 1.5f);
        _rigidBody.velocity = targetVector;
        _LastMoveTime = Time.time;

        // The next interval is rolled here so it is counted from _LastMoveTime, set just above.
        _moveRate = MoveRate;
        _allowMove = true;
    }

    private void MoveStop()
    {
        // Besides zeroing velocity, resets the timer and rerolls the interval; called from
        // FixedUpdate, CheckWorldBounds and OnDestroyed.
        if (_rigidBody.velocity.magnitude != 0f) _rigidBody.velocity = new Vector3(0, 0, 0);
        _LastMoveTime = 0f;
        _moveRate = MoveRate;
    }
    

    private void ApplyFriction(float drag)
    {
        _rigidBody.drag = drag;
    }

    /// <summary>
    /// Explode if the armour breaks.
    /// </summary>
    private void OnTakeDamage()
    {
        // Hits that land after destruction has begun are ignored, so no score or bonus is added
        // then.
        if (_isExploding) return;

        if (_gameplayManager.CurrentState == GameplayManager.GameplayState.BossBattle)
        {
            PlayerSettingManager.Instance.Player(GameGlobals.PlayerNumber).CurrentMultiplier.TargetDestroyed(1);    
        }

        if (ScoreHandler.instance != null)
            ScoreHandler.instance.UpdateScore(HitScore);

        // Below 15 the animator plays the hit; from 15 the shell is gone and the alienoid's colour
        // mask flashes for 0.2 s.
        if (_armour.damageLevel < (int)DamageLevelTrigger.ShellExplosion)
        {
            _animator.SetTrigger("SauceroidHit");
        }
        else
        {
            StartCoroutine(AnimateHit(0.2f));
        }
        
        // The gauge is sized from the shell renderer's bounds even after the shell object has been
        // hidden.
        if (_enemyGauge != null)            
            _enemyGauge.Display(_shellRenderer.bounds, _armour.damagePercent);

        CheckDamageLevel();

        // With this test a damagePercent of 0, 30, 60 or 90 passes, giving bonus levels 0, 3, 6 or
        // 9 after truncation to int.
        if (
            (_gameplayManager.IsBossRunMode) && //only in boss run
            (_armour.damagePercent < 100) && //doesn't apply if damage has been 100%
            ((_armour.damagePercent % 30) == 0)) //a value between 0 and 10 (30 = 3, 60 = 6 etc)
        {
            GenerateBossRunBonus((int)(_armour.damagePercent * 0.1f));
        }
    }    

    private void GenerateBossRunBonus(int valueLevel)
    {        
        //between 2 and 5 pickups
        var count = Random.Range(2, 6);
        // Each pickup spawns at the saucer, bounces out with an impulse between 500 and 2000, can
        // be collected after 0.1 s and times out after 7 s.
        for (int i = 0; i < count; i++)
        {
            var powerUp = SpriteHelper.CreateGameObjectFromPrefabResource(GamePrefabs.instance.PowerUpBonus, transform.position);

            PowerUp am = powerUp.GetComponent<PowerUp>();
            am.BouncingPowerUp = true;
            am.AllowCollectionDelay = 0.1f;
            am.SetBossRunBouncingScore(valueLevel);
            am.ApplyImpulse(500f, 2000f);
            am.SetTimeout(7f);
        }

        // Of the levels reached from OnTakeDamage only 6 and 9 pass, and then a mega bonus appears
        // one time in three.
        if ((valueLevel > 5) && (Random.Range(0, 3) == 0))
        {
            GenerateMegaBonus();
        }
    }

    public void GenerateMegaBonus()
    {
        // A single bouncing pickup worth 1000, with a smaller impulse range and a 10 s timeout.
        var megaBonus = SpriteHelper.CreateGameObjectFromPrefabResource(GamePrefabs.instance.PowerUpMegaBonus, transform.position);

        PowerUp am = megaBonus.GetComponent<PowerUp>();
        am.BouncingPowerUp = true;
        am.AllowCollectionDelay = 0.1f;
        am.SetBouncingScore1000();        
        am.ApplyImpulse(500f, 1000f);
        am.SetTimeout(10f);
    }

    /// <summary>
    /// Handles all on destroyed operations.
    /// </summary>
    private void OnDestroyed()
    {
        // The flag is set at once so a second destroyed call, or any later hit, returns early.
        if (_isExploding) return;
        _isExploding = true;

        // boss battle modes
        if (_gameplayManager.CurrentState == GameplayManager.GameplayState.BossBattle && TargetHandler.instance != null)
        {
            TargetHandler.instance.TargetDestroyed();
        }

        // Velocity is zeroed before the explosion so the body doesn't drift while it scales and
        // the beams are drawn at the alienoid's position.
        MoveStop();
        // explode
        ExplodeSauceroid();
        GameGlobals.gameEvent.SendEnemyDestroyedEvent(transform.position, EntityType.Sauceroid);
    }

    private IEnumerator AnimateHit(float animTime)
    {
        if (_colourMask == null) yield return new WaitForEndOfFrame();

        _colourMask.enabled = true;
        yield return new WaitForSeconds(animTime);
        _colourMask.enabled = false;
    }

    /// <summary>
    /// Check the level of damage, and run an animation if necessary.
    /// </summary>
    private void CheckDamageLevel()
    {
        // Equality is used, so each effect runs only on the hit that leaves damageLevel exactly at
        // 15 or 20.
        if (_armour.damageLevel == (int)DamageLevelTrigger.ShellExplosion)
        {
            _sauceroidAnimation.AnimateExplosionShell();
        }
        else if (_armour.damageLevel == (int) DamageLevelTrigger.Critical)
        {
            SetSmokeState(true);
        }
    }

    private void ExplodeSauceroid()
    {
        // Rotation and lights stop first so the spinning shell parts are still during the scale
        // tweens and beams.
        _sauceroidAnimation.StopAll();

        // The sequence shrinks to 0.65 then grows to 1.35, 0.35 s each; the delayed call below
        // removes the object after 0.5 s.
        var seq = DOTween.Sequence();
        const float scaleTime = 0.35f;
        seq.Append(transform.DOScale(new Vector3(0.65f, 0.65f, 0.65f), scaleTime));
        seq.Append(transform.DOScale(new Vector3(1.35f, 1.35f, 1.35f), scaleTime));        
        CreateBeam();

        float timedelay = 0.5f;              
        DOVirtual.DelayedCall(timedelay, () =>
        {
            _sauceroidAnimation.AnimateExplosionEnd();            
            Destroy(_beamL);
            Destroy(_beamR);
            Destroy(gameObject);
            _enemyGauge.Destroy();
        });
    }

    private void CreateBeam()
    {
        // Two beams start at the alienoid; the right one is flipped in x so the pair points both
        // ways, each stretches to the camera width and 1.5 high, and both retract after 0.25 s.
        _beamL = Instantiate(_sauceroidAnimation.ExplosionBeamPrefab);
        _beamR = Instantiate(_sauceroidAnimation.ExplosionBeamPrefab);

        _beamL.transform.position = _alienoid.transform.position;
        _beamR.transform.position = _alienoid.transform.position;            

        _beamR.GetComponent<SpriteRenderer>().flipX = true;
        
        var animatorL = _beamL.GetComponent<ExplosionBeamAnimator>();
        animatorL.BeamColour = ColourHelper.RGBToUnity(ColourHelper.RedColour);
        animatorL.ScaleXDuration = 0.25f;
        animatorL.ScaleYDuration = 0.2f;
        animatorL.ScaleXTo = CameraHelper.SceneCameraBounds.size.x;
        animatorL.ScaleYTo = 1.5f;

        var animatorR = _beamR.GetComponent<ExplosionBeamAnimator>();    
        animatorR.BeamColour = ColourHelper.RGBToUnity(ColourHelper.RedColour);
        animatorR.ScaleXDuration = 0.25f;
        animatorR.ScaleYDuration = 0.2f;
        animatorR.ScaleXTo = CameraHelper.SceneCameraBounds.size.x;
        animatorR.ScaleYTo = 1.5f;

        animatorL.Animate();
        animatorR.Animate();
        DOVirtual.DelayedCall(0.25f, () =>
        {
            animatorL.AnimateBack();
            animatorR.AnimateBack();
        });
    }

    


    #region Move Clamps
    /// <summary>
    /// Clamps object to screen.
    /// </summary>
    private void CheckWorldBounds()
    {
        // if moving away from the world bounds - stop.
        if ((transform.position.x < GameWorld.instance.minBounds.x) && (_rigidBody.velocity.x < 0) ||
            (transform.position.x > GameWorld.instance.maxBounds.x) && (_rigidBody.velocity.x > 0) ||
            (transform.position.y < GameWorld.instance.minBounds.y * .75f) && (_rigidBody.velocity.y < 0) ||
            (transform.position.y > GameWorld.instance.maxBounds.y * .75f) && (_rigidBody.velocity.y > 0))
        {
            // Stops only when the body is past a bound and still moving outward, so it can drift
            // back in; the y limits are 75% of the bounds, the outer edge of the band
            // GenerateNewMoveLocation picks from.
            MoveStop();
        }        
    }
    #endregion        
}
