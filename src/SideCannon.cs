/*
 * A fixed cannon that fires pooled lasers straight to the left whenever the player's ship is in
 * range and its cooldown has passed. It does not derive from BaseCannon. It has no gameplay
 * manager, no power-up drops, and makes no multiplier or enemy-destroyed calls. Hits add score,
 * play a sound, flash a tint and may spawn small effects. Destruction sets the animator flag,
 * places three explosions and removes the health gauge. AllowFire is public, so firing can be
 * switched off without affecting damage handling.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using Random = UnityEngine.Random;

public class SideCannon : MonoBehaviour
{
    public static class AnimatorVars
    {
        public static string Fire = "Fire";
        public static string Destroyed = "Destroyed";
    }

    public bool AllowFire = true;
    
    /// <summary>
    /// Minimum seconds between shots, checked against _LastFireTime.
    /// </summary>
    public float _fireRate = 0.25f;
    public int _hitScore = 2;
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
    /// Time.time of the last shot, where 0 means none yet.
    /// </summary>
    private float _LastFireTime;
    
    private bool HasLastFireTimeElapsed
    {
        get
        {
            // Zero means never fired, so the first in-range frame fires immediately.
            if (_LastFireTime == 0)
            {
                return true;
            }

            // With a rate of 0.25 and a shot at 4.0, the next one can fire once Time.time passes
            // 4.25.
            if (Time.time - _LastFireTime > _fireRate)
            {
                return true;
            }

            return false;
        }
    }
    
    public bool IsDestroyed => _armour.destroyed;
    
    private bool IsInDetectionRadius => SpriteHelper.DistanceToLocation(_spriteRenderer.transform, SentinelRender.instance.transform.position) < _detectionRadius;

    void Awake ()
    {
        _armour = GetComponent<Armour>();
        _enemyGauge = GetComponent<EnemyGauge>();
        
        _animator = GetComponent<Animator>();
        _spriteRenderer = GetComponent<SpriteRenderer>();
        _soundPlayer = AudioUtils.GetSoundFxPlayer();
        
        _lazerPool = GetComponent<PoolBuilder>();
        _colourMask = GetComponent<_2dxFX_Color>();
    }
    
    void Update ()
    {
        if (SentinelRender.instance == null)
        {
            return;
        }
        
        // The cannon never turns; it only checks cooldown and range before firing.
        if (!_armour.destroyed && AllowFire)
        {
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
        if (ScoreHandler.instance != null)
        {
            ScoreHandler.instance.UpdateScore(_hitScore);
        }

        _soundPlayer.Play("Thud");
        
        AnimateHitExplosion();
        StartCoroutine(AnimateHit(0.2f));
        
        if (_enemyGauge!=null) {
            // The gauge is sized from the cannon's own sprite bounds.
            _enemyGauge.Display (_spriteRenderer.bounds, _armour.damagePercent);
        }
    }

    private void OnDestroyed()
    {
        _animator.SetBool(AnimatorVars.Destroyed, true);
        _soundPlayer.Play("ExplosionLong");

        AnimateDestroyed();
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

    private void AnimateHitExplosion ()
    {
        // Half the hits add nothing; the rest spawn 1 or 2 bursts, as the integer range excludes
        // 3.
        if (Random.Range(0, 2) == 0)
        {
            return;
        }
        
        var targetRenderer = _spriteRenderer;

        var burstAmount = Random.Range(1, 3);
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
                    GroundExplosion.CreateExplosion(targetRenderer, GroundExplosion.ParticleAnimationType.Star4);
                    break;
            }
        }
    }
    
    private void AnimateDestroyed()
    {
        var targetRenderer = _spriteRenderer;
        for (var i = 0; i < 3; i++)
        {
            // Three explosions land at random points within the sprite's bounds around its
            // transform position.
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
        // Stamped even if AnimateFire returns early on an empty pool, so the cooldown restarts
        // either way.
        _LastFireTime = Time.time;
    }

    private void AnimateFire()
    {
        // A zero pool size or no free object skips the shot entirely, with no animation trigger.
        if (_lazerPool._poolSize == 0)
        {
            return;
        }

        if (!_lazerPool.IsAnyAvailable)
        {
            return;
        }
        
        _animator.SetTrigger(AnimatorVars.Fire);

        StartCoroutine(FireLazer());
    }

    IEnumerator FireLazer()
    {
        // The laser is taken 0.15 s after the trigger; if none is free by then, the shot is
        // dropped.
        yield return new WaitForSeconds(0.15f);

        var lazer = _lazerPool.GetObjectFromPool();
        if (lazer != null)
        {
            var enemyFire = lazer.GetComponent<EnemyFire>();
            if (enemyFire != null)
            {
                var posY = transform.position.y;
                float posZ = transform.position.z;

                // The spawn point is half the sprite width plus 2 units left of centre, on the
                // same side as the fixed leftward direction.
                var posX = transform.position.x - (_spriteRenderer.bounds.extents.x + 2);
                var pos = new Vector3(posX, posY, posZ);
                lazer.transform.position = pos;
                
                _soundPlayer.Play("Lazer2");

                enemyFire.Fire(Vector3.left);
            }
        }
    }
}
