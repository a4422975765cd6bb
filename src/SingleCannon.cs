/*
 * A ground cannon that flips its sprite to face the player horizontally and fires pooled lasers
 * left or right along that facing. Its timing matches DualCannon: a cooldown via _LastFireTime, a
 * range check, a pool check, and a coroutine that spawns the laser 0.15 s after the fire trigger.
 * It never rotates. flipX alone decides both the muzzle side and the shot direction, so the flip
 * in Update and the reads in FireLazer must agree. Every hit advances the score multiplier.
 * Destruction always drops a power-up burst through BaseCannon and raises the enemy-destroyed
 * event.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

public class SingleCannon : BaseCannon, ICannon
{
    public static class AnimatorVars
    {
        public static string Hit = "Hit";
        public static string Fire = "Fire";
        public static string Destroyed = "Destroyed";
    }

    /// <summary>
    /// When true, the sprite keeps its current flipX and fires that way whatever the player's
    /// position.
    /// </summary>
    public bool _lockDirection;
    public float _fireRate = 0.25f;
    public int _hitScore = 1;
    public float _detectionRadius = 200f;
    public GameObject _destroyedExplosionPrefab;

    private Animator _animator;
    private SpriteRenderer _spriteRenderer;
    private SpriteRenderer _parentRenderer;
    private SoundFxPlayer _soundPlayer;
    private Armour _armour;
    private EnemyGauge _enemyGauge;

    private PoolBuilder _lazerPool;

    private _2dxFX_Color _colourMask;

    /// <summary>
    /// Time.time of the last shot; 0 means none yet.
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

            // With a rate of 0.25 and a shot at 2.0, the next can fire once Time.time passes 2.25.
            if (Time.time - _LastFireTime > _fireRate)
            {
                return true;
            }

            return false;
        }
    }

    private bool IsInDetectionRadius => SpriteHelper.DistanceToLocation(_spriteRenderer.transform, SentinelRender.instance.transform.position) < _detectionRadius;

    public bool IsDestroyed => _armour.destroyed;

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

        if (transform.parent != null)
        {
            _parentRenderer = transform.parent.GetComponent<SpriteRenderer>();
        }
    }

    void Update ()
    {
        if (SentinelRender.instance == null)
        {
            return;
        }
        
        if (!_armour.destroyed)
        {
            if (!_lockDirection)
            {
                // flipX true means facing right; a player at exactly the same x counts as to the
                // left.
                if (SentinelRender.instance.transform.position.x > transform.position.x)
                {
                    if (_spriteRenderer.flipX == false)
                    {
                        _spriteRenderer.flipX = true;
                    }
                }
                else
                {
                    if (_spriteRenderer.flipX)
                    {
                        _spriteRenderer.flipX = false;
                    }
                }
            }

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
        if (_enemyGauge!=null) {
            _enemyGauge.UpdatePosition (gameObject.transform.position);
        }
    }

    private void OnTakeDamage()
    {
        // Each hit, in any game state, advances the multiplier; unlike DualCannon, there is no
        // boss-battle check.
        PlayerSettingManager.Instance.Player(HSGlobals.GameGlobals.PlayerNumber).CurrentMultiplier.TargetDestroyed(1);

        if (ScoreHandler.instance != null)
        {
            ScoreHandler.instance.UpdateScore(_hitScore);
        }

        _soundPlayer.Play("Thud");
        
        StartCoroutine(AnimateHit(0.2f));

        // The gauge only shows when the cannon sits under a parent sprite, whose bounds it uses.
        if (_enemyGauge!=null && _parentRenderer!=null) {
            _enemyGauge.Display (_parentRenderer.bounds, _armour.damagePercent);
        }
    }

    private void OnDestroyed()
    {
        _animator.SetBool(AnimatorVars.Destroyed, true);
        _soundPlayer.Play("Explosion3");

        PlayerSettingManager.Instance.Player(HSGlobals.GameGlobals.PlayerNumber).CurrentMultiplier.SetMax();

        // Power-ups spawn on every destruction; in surge mode they appear after BaseCannon's
        // delay.
        GeneratePowerUpBurst();
        AnimateDestroyed();
        HSGlobals.GameGlobals.gameEvent.SendEnemyDestroyedEvent(transform.position, EntityType.GroundCannon);
    }

    private IEnumerator AnimateHit(float animTime)
    {
        if (_colourMask == null)
        {
            yield break;
        }

        _colourMask.enabled = true;
        yield return new WaitForSeconds(animTime);
        _colourMask.enabled = false;
    }

    private void AnimateDestroyed()
    {
        // Explosions spread over the parent sprite when there is one, otherwise over the cannon
        // itself.
        var targetRenderer = _parentRenderer ?? _spriteRenderer;
        for (var i = 0; i < 3; i++)
        {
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
    }

    private void Fire()
    {
        AnimateFire();
        // Stamped even when AnimateFire returns early on an empty pool, so the cooldown restarts
        // either way.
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

        StartCoroutine(FireLazer(SentinelRender.instance.transform));
    }

    IEnumerator FireLazer(Transform towardTransform)
    {
        // The laser is taken from the pool 0.15 s after the trigger; a null result drops the shot.
        yield return new WaitForSeconds(0.15f);

        var lazer = _lazerPool.GetObjectFromPool();
        if (lazer != null)
        {
            var enemyFire = lazer.GetComponent<EnemyFire>();
            if (enemyFire != null)
            {
                var posY = transform.position.y;
                var posX = transform.position.x;
                float posZ = transform.position.z;
                // With flipX set, the muzzle is half the width plus 2 units right of centre;
                // otherwise it is the same distance to the left.
                if (_spriteRenderer.flipX)
                {
                    posX += (_spriteRenderer.bounds.extents.x + 2);
                }
                else
                {
                    posX -= (_spriteRenderer.bounds.extents.x + 2);
                }

                var pos = new Vector3(posX, posY, posZ);
                lazer.transform.position = pos;
                
                _soundPlayer.Play("Lazer4");

                Vector3 dir;
                // The direction is a unit x vector matching the facing, read after the delay, so a
                // flip during the 0.15 s wait changes the shot's side.
                if (_spriteRenderer.flipX)
                {
                    dir = new Vector3(1, 0);
                }
                else
                {
                    dir = new Vector3(-1, 0);
                }
                
                enemyFire.Fire(dir);
            }
        }
    }
}
