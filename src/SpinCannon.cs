/*
 * A ground cannon that turns 45 degrees every _spinRate seconds. A quarter-second after each turn
 * starts, it fires four pooled lasers if the Sentinel is within _detectionRadius. Spin keeps
 * rescheduling itself with DOVirtual delayed calls until the armour reports destroyed or no
 * Sentinel instance exists. OnTakeDamage and OnDestroyed are the reactions to damage and
 * destruction: score, multiplier, sound, a short colour-mask flash and the enemy gauge. On
 * destruction they also add three random explosions over the parent's sprite (or the cannon's
 * own), a power-up burst and an enemy-destroyed event. Awake caches components from this object
 * and its parent.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

public class SpinCannon : BaseCannon, ICannon
{
    /// <summary>
    /// Names of Animator parameters; they must match the parameters in the controller.
    /// </summary>
    public static class AnimatorVars
    {
        public static string Hit = "Hit";
        public static string Fire = "Fire";
        public static string Destroyed = "Destroyed";
    }
    
    public GameObject _destroyedExplosionPrefab;
    /// <summary>
    /// Seconds between the starts of successive turns, with each turn itself taking 0.25 s.
    /// </summary>
    public float _spinRate = 1f;
    public int _hitScore = 1;
    public float _detectionRadius = 200f;
        
    private Animator _animator;
    private SpriteRenderer _spriteRenderer;
    private SpriteRenderer _parentRenderer;
    private SoundFxPlayer _soundPlayer;
    private Armour _armour;
    private EnemyGauge _enemyGauge;
    private PoolBuilder _lazerPool;
    private _2dxFX_Color _colourMask;
    
    /// <summary>
    /// Spinner polls this to stop spinning and remove itself.
    /// </summary>
    public bool IsDestroyed { get { return _armour.destroyed; } }
    
    private bool IsInDetectionRadius
    {
        get
        {
            float distance = SpriteHelper.DistanceToLocation(_spriteRenderer.transform, SentinelRender.instance.transform.position);
            // Strict comparison: at exactly _detectionRadius the cannon does not fire.
            return distance < _detectionRadius;
        }
    }
    
    #region Unity Functions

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

        // The parent renderer sets where the gauge appears and where the destruction explosions
        // are spread. Without it, the gauge is not shown on damage and explosions use the cannon's
        // own sprite bounds.
        if (transform.parent != null)
        {
            _parentRenderer = transform.parent.GetComponent<SpriteRenderer>();
        }
    }
    
    private void Start()
    {
        Spin();
    }

    /// <summary>
    /// Runs after all Update calls, so the gauge follows the cannon's final position for the frame,
    /// including any movement of the parent.
    /// </summary>
    private void LateUpdate()
    {
        if (_enemyGauge != null)
        {
            _enemyGauge.UpdatePosition(gameObject.transform.position);
        }
    }

    #endregion
    
    #region Triggered Events

    private void OnTakeDamage()
    {
        // Each point of damage counts toward the multiplier and adds _hitScore, not just the final
        // blow.
        PlayerSettingManager.Instance.Player(HSGlobals.GameGlobals.PlayerNumber).CurrentMultiplier.TargetDestroyed();
        
        if (ScoreHandler.instance != null)
        {
            ScoreHandler.instance.UpdateScore(_hitScore);
        }
        
        _soundPlayer.Play("Thud");
        StartCoroutine(AnimateHit(0.2f));

        if (_enemyGauge != null && _parentRenderer != null)
        {
            // The gauge is drawn over the parent's bounds and shows the armour's current damage
            // percent.
            _enemyGauge.Display(_parentRenderer.bounds, _armour.damagePercent);
        }
    }
    
    private void OnDestroyed()
    {
        _animator.SetBool(AnimatorVars.Destroyed, true);
        
        _soundPlayer.Play("Explosion3");
        PlayerSettingManager.Instance.Player(HSGlobals.GameGlobals.PlayerNumber).CurrentMultiplier.SetMax();

        GeneratePowerUpBurst();
        AnimateDestroyed();
        HSGlobals.GameGlobals.gameEvent.SendEnemyDestroyedEvent(transform.position, EntityType.GroundCannon);
    }
    
    #endregion
    
    #region UI

    private IEnumerator AnimateHit(float animTime)
    {
        // When the mask has not been found yet, this waits until the end of the current frame
        // before enabling it.
        if (_colourMask == null)
        {
            // wait for object to initialise. I.e parent ground object is not yet setup
            yield return new WaitForEndOfFrame();
        }

        _colourMask.enabled = true;
        yield return new WaitForSeconds(animTime);
        _colourMask.enabled = false;
    }

    private void AnimateDestroyed()
    {
        // Have the render bound set to the parent if it exists 
        var renderBounds = _parentRenderer ?? _spriteRenderer;
        
        // randomly spawn explosions
        for (int i = 0; i < 3; i++)
        {
            // Picks a point inside the renderer's box: with x = 10 and extents.x = 4, xPos falls
            // in 6 to 14. The same applies to y.
            var xPos = UnityEngine.Random.Range(renderBounds.transform.position.x - renderBounds.bounds.extents.x,
                renderBounds.transform.position.x + renderBounds.bounds.extents.x);
            var yPos = UnityEngine.Random.Range(renderBounds.transform.position.y - renderBounds.bounds.extents.y,
                renderBounds.transform.position.y + renderBounds.bounds.extents.y);

            var targetPos = new Vector3(xPos, yPos, renderBounds.transform.position.z);
            
            var exploObj = Instantiate(_destroyedExplosionPrefab);
            exploObj.transform.position = targetPos;
            var exploAnim = exploObj.GetComponent<ExplosionParticles>();
            if (exploAnim != null)
            {
                exploAnim.RunAnimation("ExplosionStar4ColourCycle");
            }
        }

        // The gauge goes away together with the cannon.
        if (_enemyGauge != null)
        {
            _enemyGauge.Destroy();
        }
    }

    #endregion
    
    // Responsible for the tween event to rotate the object and eventually fire at the player
    private void Spin()
    {
        // Once either check fails, nothing schedules Spin again, so the loop ends for good. With
        // _spinRate = 1 the cannon turns for 0.25 s, then rests 0.75 s. The firing check ignores
        // time scale, but the next spin does not.
        if (SentinelRender.instance == null) return;
        if(_armour.destroyed) return;
        
        // Move in a circular pattern
        transform.DOBlendableRotateBy(new Vector3(0, 0, 45), 0.25f, RotateMode.LocalAxisAdd);
                
        // spin the object and begin firing once it stops
        DOVirtual.DelayedCall(0.25f, RotateActions, true);

        // spin again after a period
        DOVirtual.DelayedCall(_spinRate, Spin, false);
    }
    
    private void RotateActions()
    {
        // The cannon still turns while the Sentinel is out of range; it just does not fire.
        if (!IsInDetectionRadius) return;
        
        Fire();
    }
    
    private void Fire()
    {
        AnimateFire();
    }
    
    private void AnimateFire()
    {
        // Skips the fire animation entirely when the pool is empty or exhausted.
        if (_lazerPool._poolSize == 0) return;

        if (!_lazerPool.IsAnyAvailable) return;

        _animator.SetTrigger(AnimatorVars.Fire);

        StartCoroutine(FireLazer(SentinelRender.instance.transform));
    }

    private IEnumerator FireLazer(Transform towardTransform)
    {
        // The lasers leave 0.15 s after the Fire trigger is set.
        yield return new WaitForSeconds(0.15f);
        
        // local quad to local quad orientation
        for (int i = 0; i < 4; i++)
        {
            var angle = transform.rotation.eulerAngles.z;
            // Because each turn adds 45 degrees, the angle alternates between axis-aligned and
            // diagonal when it starts on an axis. At 90, Round gives 90 and 90 % 90 == 0, so shots
            // go left, up, right and down. At 135 the remainder is 45, so they go out the four
            // diagonals. Rounding absorbs float noise such as 89.9997.
            var straightLine = Mathf.Round(angle) % 90 == 0;

            // An empty pool mid-volley just skips that bullet; the others still fire.
            var bullet = _lazerPool.GetObjectFromPool();
            if (bullet != null)
            {
                var lazerComp = bullet.GetComponent<EnemyFire>();
                if (lazerComp != null)
                {
                    var x = transform.position.x;
                    var y = transform.position.y;
                    var z = transform.position.z;

                    var xPos = x;
                    var yPos = y;
                    var zPos = z;

                    // The x extent offsets both axes, so the muzzle points assume a roughly square
                    // sprite.
                    var spriteExtentX = _spriteRenderer.bounds.extents.x;
                    
                    Vector3 velocity = transform.position;
                    var rotateDeg = 0.0f;
                    // Case 0 is left or up-left, 1 is up or up-right, 2 is right or down-right,
                    // and 3 is down or down-left. Opposite directions lie on the same line and
                    // share a rotation: 0 for horizontal, 90 for vertical, 315 for
                    // up-left/down-right and 45 for up-right/down-left. Every case replaces the
                    // placeholder velocity.
                    switch (i)
                    {
                        case 0:
                            if (straightLine)
                            {
                                // left 
                                xPos = x - spriteExtentX;
                                velocity = new Vector3(-10, 0);
                                rotateDeg = 0;
                            }
                            else
                            {
                                // With x = 0, y = 0 and extents.x = 8, this bullet starts at (-4,
                                // 4) and moves at (-10, 10).
                                xPos = x - spriteExtentX * 0.5f;
                                yPos = y + spriteExtentX * 0.5f;
                                velocity = new Vector3(-10, 10);
                                rotateDeg = 315;
                            }
                            break;
                        case 1:
                            if (straightLine)
                            {
                                // up 
                                yPos = y + spriteExtentX;
                                velocity = new Vector3(0, 10);
                                rotateDeg = 90;
                            }
                            else
                            {
                                xPos = x + spriteExtentX * 0.5f;
                                yPos = y + spriteExtentX * 0.5f;
                                velocity = new Vector3(10, 10);
                                rotateDeg = 45;
                            }
                            break;
                        case 2:
                            if (straightLine)
                            {
                                // right
                                xPos = x + spriteExtentX;
                                velocity = new Vector3(10, 0);
                                rotateDeg = 0;
                            }
                            else
                            {
                                xPos = x + spriteExtentX * 0.5f;
                                yPos = y - spriteExtentX * 0.5f;
                                velocity = new Vector3(10, -10);
                                rotateDeg = 315;
                            }
                            break;
                        case 3:
                            if (straightLine)
                            {
                                // Down 
                                yPos = y - spriteExtentX;
                                velocity = new Vector3(0, -10);
                                rotateDeg = 90;
                            }
                            else
                            {
                                xPos = x - spriteExtentX * 0.5f;
                                yPos = y - spriteExtentX * 0.5f;
                                velocity = new Vector3(-10, -10);
                                rotateDeg = 45;
                            }
                            break;
                    }
                    
                    bullet.transform.rotation = Quaternion.Euler(new Vector3(0, 0, rotateDeg));
                    var bulletPos = new Vector3(xPos, yPos, zPos);
                    bullet.transform.position = bulletPos;

                    // Plays once per bullet, so four times per volley.
                    _soundPlayer.Play("Lazer4");
                    lazerComp.Fire(velocity);
                }
            }
        }
    }
}
