/*
 * A rotating turret that tracks the player's ship and fires pooled lasers at it. It reacts to
 * damage with score, effects and a health gauge, and plays a looping sequence when destroyed.
 * Update gates all activity: a boss cannon stays idle outside the boss battle, and any cannon
 * waits until its sprite is fully opaque. Firing is a chain: a cooldown and range check in Update,
 * a pool check in AnimateFire, then a coroutine that places and launches the laser 0.15 s later.
 * In boss-run mode, damage steps of 10 percent release bonus drops through BaseCannon.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

public class DualCannon : BaseCannon, ICannon
{
    public static class AnimatorVars
    {
        public static string Fire = "Fire";
        public static string Destroyed = "Destroyed";
    }

    /// <summary>
    /// Minimum seconds between shots, compared in HasLastFireTimeElapsed.
    /// </summary>
    public float _fireRate = 0.25f;
    public int _hitScore = 2;
    public float _rotationSpeed = 5f;
    public float _detectionRadius = 200f;
    public GameObject _destroyedExplosionPrefab;

    /// <summary>
    /// Defaults to true, so unless changed in the inspector the cannon only acts during the boss
    /// battle and skips the power-up burst on destruction.
    /// </summary>
    public bool _isBoss = true;
    
    private Animator _animator;
    private SpriteRenderer _spriteRenderer;
    private SpriteRenderer _parentRenderer;
    private SoundFxPlayer _soundPlayer;
    private Armour _armour;
    private EnemyGauge _enemyGauge;

    private PoolBuilder _lazerPool;

    private _2dxFX_Color _colourMask;

    /// <summary>
    /// Time.time of the last shot; 0 means no shot yet.
    /// </summary>
    private float _LastFireTime;
    
    private bool HasLastFireTimeElapsed
    {
        get
        {
            // A zero timestamp counts as never fired, so the first in-range frame fires at once.
            if (_LastFireTime == 0)
            {
                return true;
            }

            // Strictly greater than the rate: with a rate of 0.25 and a shot at 10.0, the next can
            // fire on any frame after 10.25.
            if (Time.time - _LastFireTime > _fireRate)
            {
                return true;
            }

            return false;
        }
    }
    
    public bool IsDestroyed => _armour.destroyed;

    private bool IsInDetectionRadius => SpriteHelper.DistanceToLocation(_spriteRenderer.transform, SentinelRender.instance.transform.position) < _detectionRadius;

    protected override void Awake()
    {
        base.Awake();
        
        _armour = GetComponent<Armour>();
        _enemyGauge = GetComponent<EnemyGauge>();

        _animator = GetComponent<Animator>();
        _spriteRenderer = GetComponent<SpriteRenderer>();
        _soundPlayer = AudioUtils.GetSoundFxPlayer();
        
        _lazerPool = GetComponent<PoolBuilder>();
        _colourMask = GetComponent<_2dxFX_Color>();

        // When present, the parent's renderer is used for gauge placement and explosion areas, so
        // effects cover the host sprite and not only the turret.
        if (transform.parent != null)
        {
            _parentRenderer = transform.parent.GetComponent<SpriteRenderer>();
        }
    }
    
    void Update()
    {
        if (_isBoss && _gameplayManager.CurrentState != GameplayManager.GameplayState.BossBattle)
        {
            return;
        }
        
        if (SentinelRender.instance == null)
        {
            return;
        }

        var color = _spriteRenderer.color;
        // A partly transparent sprite neither turns nor fires.
        if (color.a < 1.0f)
        {
            return;
        }
        
        if (!_armour.destroyed)
        {
            SpriteHelper.RotateToLocation(transform, SentinelRender.instance.transform.position, _rotationSpeed, 180);

            if (HasLastFireTimeElapsed)
            {
                if (IsInDetectionRadius)
                {
                    Fire();
                }
            }
        }
    }
    
    private void LateUpdate ()
    {
        // Runs after Update so the gauge follows the cannon's final position for the frame.
        if (_enemyGauge!=null) {
            _enemyGauge.UpdatePosition (gameObject.transform.position);
        }
    }

    private void OnTakeDamage()
    {
        if (_gameplayManager.CurrentState == GameplayManager.GameplayState.BossBattle)
        {
            // During the boss battle each hit, not just a kill, advances the player's multiplier.
            PlayerSettingManager.Instance.Player(HSGlobals.GameGlobals.PlayerNumber).CurrentMultiplier.TargetDestroyed(1);
        }

        if (ScoreHandler.instance != null)
        {
            ScoreHandler.instance.UpdateScore(_hitScore);
        }

        _soundPlayer.Play("Thud");
        
        AnimateHitExplosion();
        StartCoroutine(AnimateHit(0.2f));

        // The gauge is sized from the parent bounds, so a cannon without a parent sprite shows no
        // gauge.
        if (_enemyGauge!=null && _parentRenderer!=null) {
            _enemyGauge.Display (_parentRenderer.bounds, _armour.damagePercent);
        }

        if (!_isBoss)
        {
            return;
        }

        if (!_gameplayManager.IsBossRunMode)
        {
            return;
        }

        // Bonus drops need damage below 100 and an exact multiple of 10; a boss outside boss-run
        // mode has already returned above.
        if (_armour.damagePercent >= 100)
        {
            return;
        }
        
        if (_armour.damagePercent % 10 != 0)
        {
            return;
        }
        
        // The level is a tenth of the damage: 30 percent gives level 3, and 70 gives 7, which also
        // qualifies for the mega-bonus roll in GenerateBossRunBonus.
        GenerateBossRunBonus((int)(_armour.damagePercent * 0.1f));
    }

    private void OnDestroyed()
    {
        if (_gameplayManager.CurrentState == GameplayManager.GameplayState.BossBattle)
        {
            if (TargetHandler.instance != null)
            {
                TargetHandler.instance.TargetDestroyed();
            }
        }
        
        _animator.SetBool(AnimatorVars.Destroyed, true);
        _soundPlayer.Play("ExplosionLong");

        PlayerSettingManager.Instance.Player(HSGlobals.GameGlobals.PlayerNumber).CurrentMultiplier.SetMax();

        // Boss cannons drop nothing here; they only drop bonuses through OnTakeDamage in boss-run
        // mode.
        if (!_isBoss)
        {
            GeneratePowerUpBurst();
        }
        
        AnimateDestroyed();
        HSGlobals.GameGlobals.gameEvent.SendEnemyDestroyedEvent(transform.position, EntityType.DualCannon);
    }
    
    private IEnumerator AnimateHit(float animTime)
    {
        if (_colourMask == null)
        {
            yield break;
        }

        // Turns the colour tint on for animTime seconds as a hit flash; cannons without the
        // component skip it.
        _colourMask.enabled = true;
        yield return new WaitForSeconds(animTime);
        _colourMask.enabled = false;
    }

    private void AnimateHitExplosion ()
    {
        // Half of all hits show no extra effects; the rest spawn 1 to 3 random fire or smoke
        // bursts.
        if (Random.Range(0, 2) == 0)
        {
            return;
        }

        var targetRenderer = _parentRenderer ?? _spriteRenderer;

        var burstAmount = Random.Range(1, 4);
        for (var i = 0; i < burstAmount; i++)
        {
            switch (Random.Range(0, 3))
            {
                case 0:
                    GroundExplosion.CreateExplosion(targetRenderer, GroundExplosion.ParticleAnimationType.FireSmall);
                    break;
				
                case 1:
                    GroundExplosion.CreateExplosion(targetRenderer, GroundExplosion.ParticleAnimationType.Smoke2);
                    break;
				
                case 2:
                    GroundExplosion.CreateExplosion(targetRenderer, GroundExplosion.ParticleAnimationType.Smoke3);
                    break;
            }
        }
    }
    
    private void AnimateDestroyed()
    {
        var targetRenderer = _parentRenderer ?? _spriteRenderer;
        
        for (var i = 0; i < 3; i++)
        {
            // Each of the three explosions lands at a random point within the target renderer's
            // bounds, centred on its transform.
            var randomX = Random.Range(targetRenderer.transform.position.x - targetRenderer.bounds.extents.x, targetRenderer.transform.position.x + targetRenderer.bounds.extents.x);
            var randomY = Random.Range(targetRenderer.transform.position.y - targetRenderer.bounds.extents.y, targetRenderer.transform.position.y + targetRenderer.bounds.extents.y);
            var randomPos = new Vector3(randomX, randomY, targetRenderer.transform.position.z);

            var distInstance = Instantiate(_destroyedExplosionPrefab);
            distInstance.transform.position = randomPos;

            var explosionAnimation = distInstance.GetComponent<ExplosionParticles>();
            if (explosionAnimation != null)
            {
                explosionAnimation.RunAnimation("ExplosionStar4ColourCycle");
            }
        }

        //detroy enemy gauge
        if (_enemyGauge != null)
        {
            _enemyGauge.Destroy();
        }

        // The fire loop repeats with one random interval chosen when the sequence is
        // built; it is killed when this object is destroyed.
        DOTween.Sequence()
            .AppendCallback(() =>
            {
                GroundExplosion.CreateExplosion(targetRenderer, GroundExplosion.ParticleAnimationType.Fire);
            })
            .AppendInterval(Random.Range(0.35f, 1f))
            .SetLoops(-1)
            .SetLink(gameObject);
    }

    private void Fire()
    {
        AnimateFire();
        // The timestamp is updated even when AnimateFire returns early on an empty pool, so the
        // cooldown restarts either way.
        _LastFireTime = Time.time;
    }
    
    private void AnimateFire()
    {
        if (_lazerPool._poolSize == 0)
        {
            return;
        }

        if (!_lazerPool.IsAnyAvailable)
        {
            return;
        }
        
        _animator.SetTrigger(AnimatorVars.Fire);

        // The target transform is captured now, but its position is read only after the
        // coroutine's delay.
        StartCoroutine(FireLazer(SentinelRender.instance.transform));
    }

    IEnumerator FireLazer(Transform towardTransform)
    {
        // The laser is taken from the pool 0.15 s after the Fire trigger; if none is free by then,
        // the shot is dropped.
        yield return new WaitForSeconds(0.15f);

        var lazer = _lazerPool.GetObjectFromPool();
        if (lazer != null)
        {
            var enemyFire = lazer.GetComponent<EnemyFire>();
            if (enemyFire != null)
            {
                var posY = transform.position.y;
                float posZ = transform.position.z;
                
                    // The spawn point starts half the sprite width plus 2 units along x and is
                    // then rotated by the angle to the target, so it turns with the aim.
                    var posX = transform.position.x + _spriteRenderer.bounds.extents.x + 2;
                    var offsetPos = new Vector3(posX, posY, posZ);
                    var angle = SpriteHelper.AngleToLocation(towardTransform, transform.position);
                    var rotatedPosition = transform.position + SpriteHelper.RotateAroundSprite(transform, offsetPos, angle);
                    lazer.transform.position = rotatedPosition;
                    lazer.transform.rotation = transform.rotation;
                
                _soundPlayer.Play("Lazer2");

                // The direction is the unnormalised vector from cannon to target at launch time.
                var dir = towardTransform.position - transform.position;
                enemyFire.Fire(dir);
            }
        }
    }
}
