/*
 * A pooled projectile with the same lifecycle as the other bolts: Fire gives it a velocity and
 * deadline, and Update pools it on expiry or when off screen. Its hits are routed to solid,
 * alienoid or armour handlers. A solid hit always shows white particles and randomly spawns a
 * separate explosion effect. Solid objects are ignored during a boss battle or surge mode.
 */
using UnityEngine;

using HSGlobals;

public class HiddenLazer : MonoBehaviour, IPoolableGameObject
{
    private GameplayManager _gameplayManager;
    private Rigidbody2D _rigidBody;
    private SpriteRenderer _spriteRender;

    private float _timeToDie;

    public float _Speed = 300f;
    public float _LifeSpan = 1.5f;

    /// <summary>
    /// Instantiated as a new object for each explosion rather than pooled.
    /// </summary>
    public BeamFx ExplosionPrefab;

    public bool IsAvailable
    {
        get
        {
            return !gameObject.activeSelf;
        }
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

    public void ResetForPool()
    {
        _rigidBody.velocity = new Vector3(0, 0, 0);
        _timeToDie = 0;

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

        _rigidBody = GetComponent<Rigidbody2D>();
        _spriteRender = GetComponent<SpriteRenderer>();
    }

    void Update()
    {
        if (_timeToDie != 0
            && Time.time > _timeToDie)
        {
            ResetForPool();
        }

        if (!_spriteRender.isVisible)
        {
            ResetForPool();
        }
    }

    public void Fire(Vector3 towardLocation)
    {
        Vector3 velocity = towardLocation.normalized * _Speed;
        _rigidBody.velocity = velocity;

        _timeToDie = Time.time + _LifeSpan;
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        SolidObject solidObj = col.gameObject.GetComponent<SolidObject>();
        if (solidObj != null)
        {
            if (!CanCollideWithSolidObjects())
            {
                return;
            }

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
            DestroyLazer();
        }
    }

    private void ProcessSolidObject(SolidObject solidObject, Vector3 contactPosition)
    {
        // Only shields play a sound. Every solid gets the same white particles further down.
        if (solidObject is EnergyShield
            || solidObject is SpinShield)
        {
            solidObject.PlayCollisionSfx();
        }

        // The integer Random.Range(0, 2) yields 0 or 1, so about half of all solid hits spawn an
        // explosion.
        if (Random.Range(0, 2) == 0)
        {
            AnimateLazerExplosionFx();
        }

        solidObject.AnimateHitParticles(contactPosition, ColourHelper.WhiteColour);
        
        DestroyLazer();
    }

    private void AnimateLazerExplosionFx()
    {
        BeamFx powerupFx = Instantiate(ExplosionPrefab) as BeamFx;
        powerupFx.transform.position = this.transform.position;

        // On the trigger path this reads the velocity after it has been reversed. A bolt that was
        // travelling left therefore has positive x here, and its effect is mirrored horizontally.
        if (_rigidBody.velocity.x > 0)
        {
            powerupFx.transform.localScale = new Vector2(-1, 1);
        }
    }

    private void ProcessArmourObject(Armour armourObject, bool alwaysDestroyLazerNow = false)
    {
        armourObject.TakeDamage(1);
        
        DestroyLazer();
    }

    private void ProcessAlienoidObject(Alienoid alienoid)
    {
        alienoid.Hit();
        DestroyLazer();
    }

    private void DestroyLazer()
    {
        ResetForPool();
    }
}
