/*
 * Runs the viper's body segment, a child of the ViperControl object. Each frame it mirrors its
 * sprite and the sibling "BodyShadow" to the parent's direction, and it fires a pair of pooled
 * lasers when the cooldown has passed and the sentinel is ahead within range. OnTakeDamage adds
 * score and multiplier, plays a hit sound with a flash and smoke, and in boss-run mode drops
 * bonuses at each 10 percent damage step. OnDestroyed spawns the death explosions, removes the
 * shadow, gauge and body, and hands over to ViperControl, which ends the whole viper.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using HSGlobals;
using static HSGlobals.GameGlobals;
using UnityEngine;


public class ViperBody : MonoBehaviour
{
    /// <summary>
    /// Spawned three times on death at random points inside the sprite bounds; an
    /// ExplosionParticles on it gets the colour-cycling star animation.
    /// </summary>
    public GameObject _destroyedExplosionPrefab;
    
    /// <summary>
    /// Instanced at scale 2 and animated on death, then destroyed half a second later.
    /// </summary>
    public ExplosionEffect _destroyedExplosionEffect;
    /// <summary>
    /// Must carry an ExplosionCircleBlastAnimator, since CreateExplosion uses that component
    /// without a null check.
    /// </summary>
    public ExplosionEffect _explosionEffectPrefab;
    
    /// <summary>
    /// Minimum seconds between volleys, compared against Time.time.
    /// </summary>
    public float _fireRate = 0.5f;
    /// <summary>
    /// Threshold for the distance that SpriteHelper.DistanceToLocation returns between the body and
    /// the sentinel.
    /// </summary>
    public float _detectionRadius = 175f;
    
    public int _hitScore = 2;
    
    private ViperControl _viperControl;
    private SpriteRenderer _spriteRenderer;
    private SpriteRenderer _shadowRenderer;
    private SoundFxPlayer _soundPlayer;
    private Armour _armour;
    private EnemyGauge _enemyGauge = null;
    private GameplayManager _gameplayManager = null;
    private _2dxFX_Color _colourMask;
    
    private PoolBuilder _lazerPool;
    
    /// <summary>
    /// Time.time of the last volley; 0 means no volley has been fired yet.
    /// </summary>
    private float _LastFireTime;
    
    private bool HasLastFireTimeElapsed
    {
        get
        {
            // A zero time counts as never fired, so the first check made in range fires at once.
            if (_LastFireTime == 0)
            {
                return true;
            }
            // The comparison is strict: with a 0.5 rate and a volley at 3.0, a check at 3.5 still
            // blocks and one at 3.51 allows firing.
            if (Time.time - _LastFireTime > _fireRate)
            {
                return true;
            }
            return false;
        }
    }

    private bool IsInDetectionRadius
    {
        get
        {
            // With no sprite or no sentinel there is nothing to aim at.
            if (_spriteRenderer == null || SentinelRender.instance == null)
            {
                return false;
            }
            bool is_in_range = false;
            if (SpriteHelper.DistanceToLocation(_spriteRenderer.transform, SentinelRender.instance.transform.position) < _detectionRadius)
            {
                // Distance alone is not enough; the sentinel must also be on the side the body
                // faces. flipX means facing left, so the sentinel's x must be smaller than the
                // body's.
                if (_spriteRenderer.flipX)
                {
                    is_in_range = SentinelRender.instance.transform.position.x < _spriteRenderer.transform.position.x;
                }
                else
                {
                    is_in_range = SentinelRender.instance.transform.position.x > _spriteRenderer.transform.position.x;
                }

            }
            return is_in_range;
        }
    }

    public static class AnimatorVars
    {
        public static string Destroyed = "Destroyed";
    }

    private void Awake()
    {
        // transform.parent is used without a check, so the body must sit under the ViperControl
        // object; the shadow is looked up on that same parent, which makes it a sibling.
        _viperControl = transform.parent.GetComponent<ViperControl>();
        _armour = GetComponent<Armour>();
        _enemyGauge = GetComponent<EnemyGauge>();
        
        _soundPlayer = AudioUtils.GetSoundFxPlayer();
        _colourMask = GetComponent<_2dxFX_Color>();
        
        _lazerPool = GetComponent<PoolBuilder>();
        
        _spriteRenderer = GetComponent<SpriteRenderer>();
        
        Transform shadow = transform.parent.Find("BodyShadow");
        if (shadow != null)
        {
            _shadowRenderer = shadow.GetComponent<SpriteRenderer>();
        }
        
        // The manager is found by tag and may stay null, yet OnTakeDamage dereferences it.
        GameObject game_object = GameObject.FindGameObjectWithTag(GameGlobals.GameObjectTags.Game);
        if (game_object != null)
        {
            _gameplayManager = game_object.GetComponent<GameplayManager>();
        }
    }

    private void Update()
    {
        // Without the controller, the shadow or the sprite, the body neither turns nor fires.
        if (_viperControl == null)
        {
            return;
        }
        if (_shadowRenderer == null)
        {
            return;
        }
        if (_spriteRenderer == null)
        {
            return;
        }

        if (_viperControl.CurrentDirection == HorizontalDirection.Left)
        {
            // The flip happens only when the facing changes, and it keeps the shadow and sprite
            // mirrored together.
            if (! _spriteRenderer.flipX)
            {
                _shadowRenderer.flipX = true;
                _spriteRenderer.flipX = true;
            }
        }
        else
        {
            if (_spriteRenderer.flipX)
            {
                _shadowRenderer.flipX = false;
                _spriteRenderer.flipX = false;
            }
        }

        // The cooldown is checked first, so the distance test runs only when a volley is due.
        if (HasLastFireTimeElapsed && IsInDetectionRadius)
        {
            Fire();
        }
        
    }
    
    /// <summary>
    /// LateUpdate runs after every Update, so the gauge follows the position left by this frame's
    /// movement.
    /// </summary>
    private void LateUpdate()
    {
        if (_enemyGauge != null)
        {
            _enemyGauge.UpdatePosition(gameObject.transform.position);
        }
    }

    private void OnTakeDamage()
    {
        // During a boss battle each hit, not only a kill, counts toward the player's multiplier.
        if (_gameplayManager.CurrentState == GameplayManager.GameplayState.BossBattle)
        {
            PlayerSettingManager.Instance.Player(GameGlobals.PlayerNumber).CurrentMultiplier.TargetDestroyed(1);
        }

        if (ScoreHandler.instance != null)
        {
            ScoreHandler.instance.UpdateScore(_hitScore, false);
        }

        _soundPlayer.Play("Thud", 0f);
        AnimateHitExplosion();
        StartCoroutine(AnimateHit(0.2f));
        if (_enemyGauge != null)
        {
            _enemyGauge.Display(_spriteRenderer.bounds, _armour.damagePercent);
        }
        // Bonuses drop only when damage lands exactly on 0, 10 and so on up to 90 percent, and 30
        // gives value level 3. A hit that jumps past a multiple drops nothing.
        if (_gameplayManager.IsBossRunMode
            && _armour.damagePercent < 100
            && _armour.damagePercent % 10 == 0)
        {
            GenerateBossRunBonus((int)(_armour.damagePercent * 0.1f));
        }
        
    }

    private void GenerateBossRunBonus(int valueLevel)
    {
        // Integer Range excludes the maximum, so 2 to 6 bonuses spawn.
        var num = UnityEngine.Random.Range(2, 7);

        for (var i = 0; i < num; i++)
        {
            var powerUpObject = SpriteHelper.CreateGameObjectFromPrefabResource(GamePrefabs.instance.PowerUpBonus, transform.position);
            var powerUp = powerUpObject.GetComponent<PowerUp>();

            // Each bonus bounces, can be collected after 0.1 s, gets pushed by an impulse and
            // expires after 7 s.
            powerUp.BouncingPowerUp = true;
            powerUp.AllowCollectionDelay = .1f;
            powerUp.SetBossRunBouncingScore(valueLevel);
            powerUp.ApplyImpulse(500f, 2000f);
            powerUp.SetTimeout(7f);
        }

        // Only levels 6 to 9 can add a mega bonus, with a one in three chance, since Range(0, 3)
        // yields 0, 1 or 2.
        if (valueLevel > 5 && UnityEngine.Random.Range(0, 3) == 0)
        {
            GenerateMegaBonus();
        }
    }
    
    /// <summary>
    /// Drops a single bouncing mega bonus with a fixed score that expires after 10 s.
    /// </summary>
    public void GenerateMegaBonus()
    {
        var powerUpObject = SpriteHelper.CreateGameObjectFromPrefabResource(GamePrefabs.instance.PowerUpMegaBonus, transform.position);
        var powerUp = powerUpObject.GetComponent<PowerUp>();

        powerUp.BouncingPowerUp = true;
        powerUp.AllowCollectionDelay = .1f;
        powerUp.SetBouncingScore1000();
        powerUp.ApplyImpulse(500f, 1000f);
        powerUp.SetTimeout(10f);
    }

    private void OnDestroyed()
    {
        // The event below can still read transform.position because Unity's Destroy takes effect
        // only at the end of the frame.
        _soundPlayer.Play("ExplosionLong", 0f);
        AnimateDestroyed();
        
        // report back to the gameEvent
        GameGlobals.gameEvent.SendEnemyDestroyedEvent(transform.position, EntityType.ViperBody);
    }

    private IEnumerator AnimateHit(float animTime)
    {
        // The hit flash is skipped when the colour mask component is absent.
        if (_colourMask == null)
        {
            yield break;
        }
        // Shows the colour tint for animTime seconds; OnTakeDamage passes 0.2.
        _colourMask.enabled = true;
        yield return new WaitForSeconds(animTime);
        _colourMask.enabled = false;
    }

    private void AnimateHitExplosion()
    {
        // Half of all hits show no smoke or fire.
        if (Random.Range(0, 2) == 0)
        {
            return;
        }
        SpriteRenderer sprite_renderer = _spriteRenderer;
        // Range(1, 3) gives 1 or 2 effects. Each picks one of three types, and Range(0, 3) never
        // returns a value the cases miss.
        var number_of_explosions = Random.Range(1, 3);
        for (var e = 0; e < number_of_explosions; e++)
        {
            switch (Random.Range(0, 3))
            {
                case 0:
                    GroundExplosion.CreateExplosion(sprite_renderer, GroundExplosion.ParticleAnimationType.FireSmall, true, 1f);
                    break;
                case 1:
                    GroundExplosion.CreateExplosion(sprite_renderer, GroundExplosion.ParticleAnimationType.Smoke2, true, 1f);
                    break;
                case 2:
                    GroundExplosion.CreateExplosion(sprite_renderer, GroundExplosion.ParticleAnimationType.Smoke3, true, 1f);
                    break;
                default:
                    break;
            }
        }
    }

    private void AnimateDestroyed()
    {
        // The order matters. The gauge and shadow go first, then the path tween stops so the
        // parent no longer moves. The explosions are built while the sprite bounds are still
        // valid, and only then is this object queued for destruction.
        if (_enemyGauge != null)
        {
            _enemyGauge.Destroy();
        }
        if (_shadowRenderer != null)
        {
            Destroy(_shadowRenderer.gameObject);
        }
        _viperControl.StopMove();
        CreateExplosion();
        Destroy(gameObject);
        
        // notify the viperControl that body was destroyed
        if (_viperControl != null)
        {
            // ViperControl applies the final armour damage and destroys the whole viper, this body
            // with it.
            _viperControl.ViperBodyDestroyed();
        }
    }

    private void CreateExplosion()
    {
        // An orange circle grows from nothing to 1.5 times size over 0.75 s.
        ExplosionEffect explosion_circle =  Instantiate(_explosionEffectPrefab) as ExplosionEffect;
        explosion_circle.transform.position = transform.position;
        ExplosionCircleBlastAnimator circle_blast = explosion_circle.GetComponent<ExplosionCircleBlastAnimator>();
        circle_blast.CircleColour = ColourHelper.OrangeColour;
        circle_blast.ScaleXDuration = 0.75f;
        circle_blast.ScaleYDuration = 0.75f;
        circle_blast.ScaleXFrom = 0f;
        circle_blast.ScaleYFrom = 0f;
        circle_blast.ScaleXTo = 1.5f;
        circle_blast.ScaleYTo = 1.5f;
        circle_blast.Animate();

        ExplosionEffect explosion_object =  Instantiate(_destroyedExplosionEffect) as ExplosionEffect;
        explosion_object.transform.position = transform.position;
        // SetScale is an ExplosionEffect hook, so what scale 2 does depends on the subclass on the
        // prefab.
        explosion_object.SetScale(2f);
        explosion_object.Animate();

        for (var i = 0; i < 3; i++)
        {
            // Picks a random point within the sprite bounds: a body at x 100 with extents.x 20
            // gives an x between 80 and 120.
            var x_check = Random.Range(transform.position.x - _spriteRenderer.bounds.extents.x, transform.position.x + _spriteRenderer.bounds.extents.x);
            var y_check = Random.Range(transform.position.y - _spriteRenderer.bounds.extents.y, transform.position.y + _spriteRenderer.bounds.extents.y);

            Vector3 pos_check = new Vector3(x_check, y_check, transform.position.z);
            var prefab_go = Instantiate(_destroyedExplosionPrefab) as GameObject;
            prefab_go.transform.position = pos_check;
            ExplosionParticles particles = prefab_go.GetComponent<ExplosionParticles>();
            if (particles != null)
            {
                particles.RunAnimation("ExplosionStar4ColourCycle");
            }
        }

        _soundPlayer.Play("ExplosionTechno", 0f);
        // DOTween runs this delayed call on its own, so it still fires after this body has been
        // destroyed.
        DG.Tweening.DOVirtual.DelayedCall(0.5f, delegate()
        {
            Destroy(explosion_circle.gameObject);
            Destroy(explosion_object.gameObject);
        });
    }
    
    
    private void Fire()
    {

        // With no pool, an empty pool or no free object there is no volley and the cooldown is not
        // reset.
        if (_lazerPool == null)
        {
            return;
        }

        if (_lazerPool._poolSize == 0)
        {
            return;
        }

        if (_lazerPool.IsAnyAvailable == false)
        {
            return;
        }

        // The cooldown starts before the shots, so it applies even if a pooled object has no
        // EnemyFire.
        _LastFireTime = Time.time;

        // make 2 lazers, one above and one below the centre
        for (var i = 0; i < 2; i++)
        {
            var pooled_object = _lazerPool.GetObjectFromPool();
            if (pooled_object != null)
            {
                var enemy_fire = pooled_object.GetComponent<EnemyFire>();

                if (enemy_fire != null)
                {
                    // Shots start at the front edge. For example, a body facing right at (200, 50)
                    // with extents.x 30 puts them at (230, 55) and (230, 45).
                    var y_loc = i == 0 ? transform.position.y + 5f : transform.position.y - 5f;
                    var x_loc = transform.position.x;
                    var z_loc = transform.position.z;
                    if (_spriteRenderer.flipX)
                    {
                        x_loc -= _spriteRenderer.bounds.extents.x;
                    }
                    else
                    {
                        x_loc += _spriteRenderer.bounds.extents.x;
                    }
                    Vector3 fire_loc = new Vector3(x_loc, y_loc, z_loc );
                    pooled_object.transform.position = fire_loc;
                    _soundPlayer.Play("Lazer3", 0f);
                    
                    // Shots travel straight along x toward the side the body faces.
                    Vector3 direction;
                    if (_spriteRenderer.flipX)
                    {
                        direction = new Vector3(-1, 0);
                    }
                    else
                    {
                        direction = new Vector3(1, 0);
                    }
                    enemy_fire.Fire(direction);
                }        
            }
        }
    }
}
