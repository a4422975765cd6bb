/*
 * A pooled projectile that is fired toward a direction, flies at a fixed speed and returns to its
 * pool when its lifespan ends, when it leaves the screen or when it hits something. The pool
 * activates it through RetrieveFromPool. Fire then sets its velocity and deadline. Update and the
 * two physics callbacks decide when ResetForPool puts it away. Each hit is routed to one handler
 * by component type, and the handler applies the effect before pooling the bolt. Solid objects are
 * ignored during a boss battle or surge mode.
 */
using UnityEngine;

using HSGlobals;

public class BuddyLazer : MonoBehaviour, IPoolableGameObject
{
    /// <summary>
    /// Found through the Game tag in Awake and left null when no tagged object exists.
    /// CanCollideWithSolidObjects reads it directly, so the scene needs that object with a
    /// GameplayManager.
    /// </summary>
    private GameplayManager _gameplayManager;
    private Rigidbody2D _rigidBody;
    private SpriteRenderer _spriteRender;

    /// <summary>
    /// Absolute Time.time deadline written by Fire. A value of 0 means no deadline, which is the
    /// state ResetForPool leaves behind.
    /// </summary>
    private float _timeToDie;

    /// <summary>
    /// Units per second. Fire normalizes the direction, so towardLocation (3,4,0) with speed 300
    /// gives a velocity of (180,240,0).
    /// </summary>
    public float _Speed = 300f;
    public float _LifeSpan = 1.5f;

    /// <summary>
    /// Availability is simply inactivity: every active bolt counts as in use.
    /// </summary>
    public bool IsAvailable
    {
        get
        {
            return !gameObject.activeSelf;
        }
    }

    /// <summary>
    /// Returns false in a boss battle or in surge mode, so solid objects then let the bolt pass
    /// with no effect.
    /// </summary>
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

    /// <summary>
    /// Velocity and deadline are cleared before deactivating, so a retrieved bolt starts at rest
    /// with no stale deadline.
    /// </summary>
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
        // The lifespan check and the visibility check are independent. When both hold,
        // ResetForPool runs twice in the same frame and simply repeats the same settings.
        if (_timeToDie != 0
            && Time.time > _timeToDie)
        {
            ResetForPool();
        }

        // isVisible turns false once no camera renders the sprite, so a bolt that flies off screen
        // is pooled before its lifespan ends.
        if (!_spriteRender.isVisible)
        {
            ResetForPool();
        }
    }

    public void Fire(Vector3 towardLocation)
    {
        // Only the direction of towardLocation matters. A zero or near-zero vector normalizes to
        // zero, leaving the bolt still until its deadline.
        Vector3 velocity = towardLocation.normalized * _Speed;
        _rigidBody.velocity = velocity;

        // For example, firing at Time.time 10 with a lifespan of 1.5 sets a deadline of 11.5.
        _timeToDie = Time.time + _LifeSpan;
    }

    /// <summary>
    /// Components are checked in the order solid, alienoid, armour. The first match handles the hit
    /// and returns, so later types are never checked.
    /// </summary>
    void OnTriggerEnter2D(Collider2D col)
    {
        SolidObject solidObj = col.gameObject.GetComponent<SolidObject>();
        if (solidObj != null)
        {
            if (!CanCollideWithSolidObjects())
            {
                return;
            }

            // Reverses the velocity and cuts it to a tenth, so (300,0) becomes (-30,0).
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

    /// <summary>
    /// Mirrors the trigger path for solids and armour. Any other body also removes the bolt.
    /// </summary>
    void OnCollisionEnter2D(Collision2D col)
    {
        bool colliderHit = false;

        if (!colliderHit)
        {
            SolidObject solidObj = col.gameObject.GetComponent<SolidObject>();
            if (solidObj != null)
            {
                // Returning here skips the final fallback, so a solid that is ignored leaves the
                // bolt flying.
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

    /// <summary>
    /// Each shield family gets its own particle colour plus a sound. Any other solid gets blue
    /// particles and no sound. Every branch ends by pooling the bolt.
    /// </summary>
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
        else if (solidObject is SwitchWall)
        {
            solidObject.PlayCollisionSfx();
            solidObject.AnimateHitParticles(contactPosition, ColourHelper.CyanColour);
        }
        else
        {
            solidObject.AnimateHitParticles(contactPosition, ColourHelper.BlueColour);
        }

        DestroyLazer();
    }

    /// <summary>
    /// Each armour hit deals exactly one point of damage and pools the bolt.
    /// </summary>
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

    /// <summary>
    /// Removal means returning to the pool through ResetForPool, not destroying the object.
    /// </summary>
    private void DestroyLazer()
    {
        ResetForPool();
    }
}
