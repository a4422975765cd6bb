/*
 * The player's pooled bolt. Lazer positions it and calls Fire, which sends it horizontally in the
 * sentinel's facing direction. Update pools it on expiry or once it is off screen. Hits are routed
 * by component type. DestroyLazer either pools the bolt at once or plays a fade-and-spin sequence
 * that pools it on completion. ResetForPool restores alpha, rotation and the single-trail setup,
 * and kills any pending sequence, so each reuse starts clean.
 */
using UnityEngine;
using DG.Tweening;

using HSGlobals;

public class LazerBolt : MonoBehaviour, IPoolableGameObject
{
    private Rigidbody2D _rigidBody;
    private SpriteRenderer _spriteRenderer;

    /// <summary>
    /// The trail on the bolt itself serves single shots. The child Lazer2Trail serves dual shots,
    /// and EnableDualLazerTrail swaps from one to the other.
    /// </summary>
    private TrailRenderer _lazer1Trail;
    private TrailRenderer _lazer2Trail;

    private SentinelMotion _sentinelMotion;

    private GameplayManager _gameplayManager;

    private float _timeToDie;

    /// <summary>
    /// Kept so that a new DestroyLazer call or ResetForPool can kill a running fade. That stops its
    /// OnComplete from resetting a bolt that has already been reused.
    /// </summary>
    private Sequence _destroySequence;

    public float _Speed = 500f;
    public float _LifeSpan = 1.5f;

    public bool IsAvailable
    {
        get
        {
            return !gameObject.activeSelf;
        }
    }

    public void ResetForPool()
    {
        // A killed DOTween sequence does not fire OnComplete, so this does not recurse back into
        // ResetForPool.
        if (_destroySequence != null)
        {
            _destroySequence.Kill();
            _destroySequence = null;
        }

        _rigidBody.velocity = new Vector3(0, 0, 0);
        _timeToDie = 0;

        if (_spriteRenderer != null)
        {
            SpriteHelper.SetAlpha(_spriteRenderer, 1, false);
        }
        // Undoes the 180 degree spin added by the destroy animation.
        transform.rotation = Quaternion.Euler(new Vector3(0, 0, 0));

        // Clearing the trail points stops a reused bolt from drawing a streak from its previous
        // position.
        _lazer1Trail.Clear();
        _lazer1Trail.enabled = true;

        _lazer2Trail.Clear();
        _lazer2Trail.gameObject.SetActive(false);

        gameObject.SetActive(false);
    }

    public void RetrieveFromPool()
    {        
        gameObject.SetActive(true);
    }

    void Awake()
    {
        GameObject gameObj = GameObject.FindGameObjectWithTag(GameGlobals.GameObjectTags.Game);
        if (gameObj != null)
        {
            _gameplayManager = gameObj.GetComponent<GameplayManager>();
        }

        GameObject sentinelObj = GameObject.FindGameObjectWithTag(GameGlobals.GameObjectTags.Sentinel);
        if (sentinelObj != null)
        {
            _sentinelMotion = sentinelObj.GetComponent<SentinelMotion>();
        }

        _rigidBody = GetComponent<Rigidbody2D>();
        _spriteRenderer = GetComponent<SpriteRenderer>();

        _lazer1Trail = GetComponent<TrailRenderer>();
        // Both trails use the sprite's sorting layer, one order above it, so they draw on top of
        // the bolt.
        _lazer1Trail.sortingLayerName = _spriteRenderer.sortingLayerName;
        _lazer1Trail.sortingOrder = _spriteRenderer.sortingOrder + 1;

        //the second lazer is a child gameobject of the lazer bolt
        Transform lazer2 = transform.Find("Lazer2Trail");
        _lazer2Trail = lazer2.GetComponent<TrailRenderer>();
        _lazer2Trail.sortingLayerName = _spriteRenderer.sortingLayerName;
        _lazer2Trail.sortingOrder = _spriteRenderer.sortingOrder + 1;
    }

    private bool CanCollideWithSolidObjects()
    {
        GameplayManager.GameplayState currentState = _gameplayManager.CurrentState;

        if (currentState == GameplayManager.GameplayState.BossBattle)
        {
            return false;
        }

        if (_gameplayManager.IsSurgeMode)
        {
            return false;
        }

        return true;
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (_timeToDie != 0
            && Time.time > _timeToDie)
        {
            ResetForPool();
        }

        if (!_spriteRenderer.isVisible)
        {
            ResetForPool();
        }
    }

    public void Fire()
    {
        //If we lose the sentinel
        if(_sentinelMotion == null)
        {
            // With no sentinel the bolt stays still, and its deadline is now, so the first later
            // Update with a greater Time.time pools it.
            _timeToDie = Time.time;
            return;
        }

        if (_sentinelMotion.CurrentDirection == SentinelMotion.Direction.Left)
        {
            // Motion is along x only, for example (-500,0,0) when facing left. The rotation copied
            // by Lazer has no effect on direction.
            _rigidBody.velocity = new Vector3(-1 * 1, 0, 0) * _Speed;
        }
        else
        {
            _rigidBody.velocity = new Vector3(1 * 1, 0, 0) * _Speed;
        }

        _timeToDie = Time.time + _LifeSpan;
    }

    public void EnableDualLazerTrail()
    {
        _lazer1Trail.enabled = false;
        _lazer2Trail.gameObject.SetActive(true);
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        SolidObject solidObj = col.gameObject.GetComponent<SolidObject>();
        if (solidObj != null)
        {
            // Solids flagged ColliderAlwaysEnabled stop the bolt even during a boss battle or
            // surge mode.
            if (!solidObj.ColliderAlwaysEnabled && !CanCollideWithSolidObjects())
            {
                return;
            }

            // Turns (500,0) into (-50,0), so the bolt drifts back while the 0.2 second destroy
            // animation plays.
            _rigidBody.velocity = _rigidBody.velocity * -0.1f;
            ProcessSolidObject(solidObj, transform.position);

            return;
        }

        Alienoid alienoid = col.gameObject.GetComponent<Alienoid>();
        if (alienoid != null)
        {
            ProcessAlienoidObject(alienoid);
            return;
        }

        WallSwitch wallSwitchObj = col.gameObject.GetComponent<WallSwitch>();
        if (wallSwitchObj != null)
        {
            // Wall switches ignore the bolt under the same boss battle and surge mode rule as
            // ordinary solids.
            if (!CanCollideWithSolidObjects())
            {
                return;
            }

            ProcessWallSwitchObject(wallSwitchObj);
            return;
        }

        Armour armourObject = col.gameObject.GetComponent<Armour>();
        if (armourObject != null)
        {
            ProcessArmourObject(armourObject, true);
            return;
        }
    }

    void OnCollisionEnter2D(Collision2D col)
    {
        bool colliderHit = false;

        if (!colliderHit)
        {
            SolidObject solidObj = col.gameObject.GetComponent<SolidObject>();
            if (solidObj != null)
            {
                if (!CanCollideWithSolidObjects())
                {
                    return;
                }

                ProcessSolidObject(solidObj, transform.position);
                colliderHit = true;
            }
        }

        if (!colliderHit)
        {
            Armour armourObject = col.gameObject.GetComponent<Armour>();
            if (armourObject != null)
            {
                ProcessArmourObject(armourObject);
                colliderHit = true;
            }
        }

        if (!colliderHit)
        {
            DestroyLazer(false);
        }
    }

    private void ProcessSolidObject(SolidObject solidObject, Vector3 contactPosition)
    {
        if (solidObject is EnergyShield
            || solidObject is SpinShield)
        {
            solidObject.PlayCollisionSfx();
            solidObject.AnimateHitParticles(contactPosition, ColourHelper.RedColour);
        }
        else if (solidObject is Sentry)
        {
            solidObject.PlayCollisionSfx();
            solidObject.AnimateHitParticles(contactPosition, ColourHelper.GreenColour);
        }
        else if (solidObject is DeflectorShield)
        {
            solidObject.PlayCollisionSfx();
            solidObject.AnimateHitParticles(contactPosition, ColourHelper.GreenColour);
        }
        else if (solidObject is SwitchWall)
        {
            solidObject.PlayCollisionSfx();
            solidObject.AnimateHitParticles(contactPosition, ColourHelper.CyanColour);
        }
        else
        {
            solidObject.AnimateHitParticles(contactPosition, ColourHelper.YellowColour);
        }

        // The bolt stays active for 0.2 seconds while it fades and spins, then pools.
        DestroyLazer(true, 0.2f);
    }

    private void ProcessArmourObject(Armour armourObject, bool alwaysDestroyLazerNow = false)
    {
        // The test compares damageLevel plus one with _HitsToKill before TakeDamage runs. For
        // example, damageLevel 2 with _HitsToKill 3 gives 3 >= 3, which records a mixer kill.
        if (_gameplayManager.IsMixerOn
            && (armourObject.damageLevel + 1) >= armourObject._HitsToKill)
        {
            Debug.Log("Mixer Armour Destroyed");
            ProcessMixerArmourDestroy();
        }

        armourObject.TakeDamage(1);
        // Trigger hits pass true and pool the bolt at once. Collision hits on armour that survives
        // get a 0.5 second fade.
        if (armourObject.destroyed || alwaysDestroyLazerNow)
        {
            DestroyLazer(false);
        }
        else
        {
            DestroyLazer(true, 0.5f);
        }
    }

    private void ProcessMixerArmourDestroy()
    {
        _gameplayManager.MixerHostStat.RecordEnemyKill();
        _gameplayManager.MixerHostScoreUpdate();
    }

    private void ProcessAlienoidObject(Alienoid alienoid)
    {
        alienoid.Hit();
        DestroyLazer(false);
    }

    private void ProcessWallSwitchObject(WallSwitch wallSwitch)
    {
        wallSwitch.ToggleSwitchState();
        DestroyLazer(false);
    }

    private void DestroyLazer(bool useAnimation, float animSpeed = 0)
    {
        if (useAnimation)
        {
            // Killing the previous sequence prevents two OnComplete resets for one bolt.
            if (_destroySequence != null)
            {
                _destroySequence.Kill();
            }
            Sequence s = DOTween.Sequence();
            _destroySequence = s;
            // The fade and the rotation both start at time 0 and last animSpeed. The rotation adds
            // 180 degrees around the local z axis.
            s.Append(_spriteRenderer.DOFade(0, animSpeed));
            s.Insert(0, transform.DORotate(new Vector3(0, 0, 180), animSpeed, RotateMode.LocalAxisAdd).SetEase(Ease.Linear));
            // ResetForPool on completion also clears _destroySequence, ready for the next use.
            s.OnComplete(() => { ResetForPool(); });
            s.Play();
        }
        else
        {
            ResetForPool();
        }
    }
}
