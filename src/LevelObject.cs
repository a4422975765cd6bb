using DG.Tweening;
using UnityEngine;

/// <summary>
/// This script is attached to Furniture... players have to destroy it in certain game modes before winning a level
/// </summary>
public class LevelObject : MonoBehaviour
{
    #region Public Members

    // The score to add to the gameplay for hitting this object as a player
    public int _HitScore;

    // The particle explosion effect that appears when this object is hit as a player
    public ExplosionEffect _hitExplosionEffect;

    // Holds sprites indicating damage... one or two hits to destroy
    public Sprite[] _DamageSprites;

    // Describes a class of Level Object, to be used for special filtering... wimpy, megatons, space layers etc
    public string _typeName;

    // The prefab used to create a sprite sparkle/glint for a level object
    public GameObject _glintPrefab;

    #endregion



    #region Private Members

    // The sprite renderer for this game object
    private SpriteRenderer m_SpriteRenderer;

    // The sprite renderer for the target indicator prefab related to this game object
    private SpriteRenderer m_TargetRenderer;

    private GameObject m_Target;
    private Armour _armour;
    private BoxCollider2D _boxCollider;
    private AudioSource _destroyedSound;
    private AudioSource _hitSound;
    private GameplayManager _gameplayManager;

    // The next time at which we should create a glint for this particular level object
    private float _nextGlintTime;
    #endregion


    #region Properties

    /// <summary>
    /// The renderer found in Awake, or replaced by Initialise.
    /// </summary>
    public SpriteRenderer Sprite
    {
        get { return m_SpriteRenderer; }
    }

    /// <summary>
    /// A fixed radius of 50 units whatever the sprite's size.
    /// </summary>
    public float TargetingRadius
    {
        get { return 50.0f; }
    }

    #endregion


    #region MonoBehaviour Methods

    private void Awake()
    {
        m_SpriteRenderer = GetComponent<SpriteRenderer>();

        _armour = GetComponent<Armour>();
        _boxCollider = GetComponent<BoxCollider2D>();

        // Hit and destroy sounds are optional child audio sources, so either field can stay null.
        if (AudioUtils.AudioSourceExists(transform, "DestroySound"))
            _destroyedSound = AudioUtils.GetAudioSource(transform, "DestroySound");

        if (AudioUtils.AudioSourceExists(transform, "HitSound"))
            _hitSound = AudioUtils.GetAudioSource(transform, "HitSound");

        // By finding the gameplay manager here, we don't need to link it externally for each level object
        var _gameManagerObject = GameObject.FindGameObjectWithTag(HSGlobals.GameGlobals.GameObjectTags.Game);
        if (_gameManagerObject != null)
            _gameplayManager = _gameManagerObject.GetComponent<GameplayManager>();
    }

    private void Start()
    {
        InitialiseGlint();
    }


    /// <summary>
    /// Only static furniture types with live, enabled armour glint. In every other case
    /// _nextGlintTime stays 0, and Update treats 0 as glinting switched off.
    /// </summary>
    private void InitialiseGlint()
    {
        // for static objects, especially enemy fixtures, we can have the odd glint additional sprite every now and then
        if (_boxCollider == null)
            return;

        if (_armour == null)
            return;

        if (m_SpriteRenderer == null)
            return;

        if (_typeName != "FurnitureEnemyStatic" && _typeName != "FurnitureStatic")
            return;

        if (!_armour.isActiveAndEnabled)
            return;

        if (_armour.destroyed)
            return;

        // The first glint comes 3 to 8 seconds after Start. Later ones come every 2 to 5 seconds.
        _nextGlintTime = Time.time + Random.Range(3.0f, 8.0f);
    }

    private void Update()
    {
        // A zero time means glinting is off, so this never fires for objects that skipped
        // InitialiseGlint.
        if (_nextGlintTime > 0.0f && Time.time >= _nextGlintTime)
            CreateGlint();
    }

    private void CreateGlint()
    {
        // If the armour is destroyed, stop glinting remove the glint at the next create time
        if (!_armour.isActiveAndEnabled)
        {
            // Setting the time to 0 stops glinting for good, because nothing sets it again.
            _nextGlintTime = 0.0f;
            return;
        }

        if (_armour.destroyed)
        {
            _nextGlintTime = 0.0f;
            return;
        }

        // We are going to put the glint around the right hand bottom corner of the sprite
        var xPos = transform.position.x + m_SpriteRenderer.bounds.extents.x - 2.0f;
        // Extents are half sizes, so this is the +x/+y corner pulled in by 2 units. For example, a
        // sprite at (100,40) with extents (16,8) glints at (114,46).
        var yPos = transform.position.y + m_SpriteRenderer.bounds.extents.y - 2.0f;
        var spriteGlintPosition = new Vector3(xPos, yPos, -1.0f);// Z needs to go in front of the LevelObject sprite we are decorating
        if (_glintPrefab != null)
        {
            // Create the glint
            Instantiate(_glintPrefab, spriteGlintPosition, Quaternion.identity);
        }

        // Calculate the next time to 'glint'
        _nextGlintTime = Time.time + Random.Range(2.0f, 5.0f);

    }

    // Called when the armour on this object is hit, updates as damaged
    private void OnTakeDamage()
    {
        // Damage visuals run only on objects with both a collider and armour.
        if (_boxCollider != null && _armour != null)
        {
            // Play a hit sound if we have one
            if (_hitSound != null)
                _hitSound.Play();

            switch (_typeName)
            {
                case "FurnitureEnemyStatic":
                    GroundExplosion.CreateExplosion(m_SpriteRenderer, GroundExplosion.ParticleAnimationType.Smoke, false);
                    break;
                case "FurnitureStatic":
                    if (_hitExplosionEffect != null)
                    {
                        ExplosionEffect effect = Instantiate(_hitExplosionEffect);
                        effect.transform.position = transform.position;
                        effect.Animate();
                    }
                    break;
            }

            // set the sprite to the damaged appearance
            var damageLevel = Mathf.Min(_armour.damageLevel, _DamageSprites.Length);
            // The armour damage level is clamped to the number of damage sprites. Level 1 shows
            // sprite 0. Level 0 or an empty array leaves the sprite unchanged.
            if(damageLevel > 0)
                m_SpriteRenderer.sprite = _DamageSprites[damageLevel - 1];
        }
    }

    // Called when this level object has run out of armour
    private void OnDestroyed()
    {
        Destroyed();
    }
    #endregion

    #region Public Methods

    // Initialise the object
    public virtual void Initialise(Sprite sprite, int hits, int sortingOrder)
    {
        // The renderer is fetched again here, so this works even if Initialise runs before Awake.
        m_SpriteRenderer = GetComponent<SpriteRenderer>();

        // NOTE: Must enable texture mipmaps for a sprite, otherwise there is a white border around the image
        m_SpriteRenderer.sprite = sprite;
        m_SpriteRenderer.sortingOrder = sortingOrder;
    }

    // Force the level object to be destroyed immediately
    public void DestroyNow()
    {
        SetDestroyed();
    }

    #endregion


    #region Private Methods


    // Update game logic as level object is destroyed
    private void Destroyed()
    {
        if (_destroyedSound != null)
        {
            _destroyedSound.Play();
        }

        // Update score for hitting this object
        if (ScoreHandler.instance != null)
            ScoreHandler.instance.UpdateScore(_HitScore);

        // Increase the multiplier level
        if (MultiplierHandler.instance != null)
            PlayerSettingManager.Instance.Player(HSGlobals.GameGlobals.PlayerNumber).CurrentMultiplier.TargetDestroyed(1);

        // Armour is marked destroyed and the score counted before the power-up drop is scheduled.
        SetDestroyed();

        // Tell the level manager it should drop power ups to the player... creating that effect where everything around the destruction will also explode with rainbow effects and power ups dropping out
        if (PowerUpManager.instance != null)
        {
            // The drop is delayed half a second so it follows the destruction explosion instead of
            // overlapping it.
            Sequence sequence = DOTween.Sequence();
            sequence.AppendInterval(0.5f);// Don't remove this, it just gives enough of a delay before the explosions kick off again
            sequence.AppendCallback(() =>
            {
                PowerUpManager.instance.DropPowerUp(gameObject);
            });
        }


    }

    /// <summary>
    /// Without a renderer, nothing is marked destroyed and no effects play.
    /// </summary>
    private void SetDestroyed()
    {
        if (m_SpriteRenderer == null)
            return;

        // Mark this object as destroyed
        _armour.MarkAsDestroyed();

        // Create a destruction explosion
        GroundExplosion.CreateExplosion(m_SpriteRenderer, GroundExplosion.ParticleAnimationType.Explosion, false);

        // Create a random extra explosion per type
        AnimateDestroyed();

        // Set the sprite 
        if (_DamageSprites.Length > 0)
            m_SpriteRenderer.sprite = _DamageSprites[_DamageSprites.Length - 1];

        // The target indicator is hidden once the object is gone.
        TargetDisplay(false);

        // Boss run mode does not count destroyed targets.
        if (!_gameplayManager.IsBossRunMode && TargetHandler.instance != null)
            TargetHandler.instance.TargetDestroyed();
    }

    /// <summary>
    /// The indicator renderer is only toggled when its state actually differs from the one
    /// requested.
    /// </summary>
    public void TargetDisplay(bool show)
    {
        InitialiseTargetDisplay();

        if (m_Target != null)
        {
            if (show)
            {
                if (!m_TargetRenderer.enabled)
                    m_TargetRenderer.enabled = true;
            }
            else
            {
                if (m_TargetRenderer.enabled)
                    m_TargetRenderer.enabled = false;
            }
        }
    }

    private void InitialiseTargetDisplay()
    {
        if (m_Target == null)
        {
            if (m_Target != null)
            {
                m_TargetRenderer = m_Target.GetComponent<SpriteRenderer>();
                Color c = m_TargetRenderer.color;
                c.a = 0.75f;
                m_TargetRenderer.color = c;
                m_TargetRenderer.sortingLayerName = "LevelObject";

                m_Target.transform.parent = gameObject.transform;
                m_TargetRenderer.enabled = false;

                m_Target.transform.localPosition = new Vector3(0.0f, ((m_TargetRenderer.bounds.size.y) * 0.5f) + ((m_TargetRenderer.bounds.size.y) * 0.75f), 0.0f);
            }
        }
    }

    /// <summary>
    /// Types other than the two static furniture types get no extra destruction animation.
    /// </summary>
    private void AnimateDestroyed()
    {
        switch (_typeName)
        {
            case "FurnitureEnemyStatic":
                AnimateDestroyedFurnitureEnemyStatic();
                break;
            case "FurnitureStatic":
                AnimateDestroyedFurnitureStatic();
                break;
        }
    }

    /// <summary>
    /// This sequence loops forever. The interval is picked once when the sequence is built, so
    /// every repeat uses the same delay.
    /// </summary>
    private void AnimateDestroyedFurnitureEnemyStatic()
    {
        if (m_SpriteRenderer == null)
            return;

        var animateSequence = DOTween.Sequence();
        animateSequence.AppendCallback(() =>
        {
            // The renderer is checked again inside the callback because the loop can outlive the
            // object.
            if (m_SpriteRenderer != null)
                GroundExplosion.CreateExplosion(m_SpriteRenderer, GroundExplosion.ParticleAnimationType.SingleRed, true);
        });
        animateSequence.AppendInterval(Random.Range(0.35f, 1.0f));
        animateSequence.SetLoops(-1);
    }

    private void AnimateDestroyedFurnitureStatic()
    {
        if (m_SpriteRenderer == null)
            return;

        // Only about one in three static furniture objects keeps smouldering after destruction.
        if (Random.Range(0, 3) != 0)
            return;

        var animateSequence = DOTween.Sequence();
        animateSequence.AppendCallback(() =>
        {
            var particleAnimation = GroundExplosion.ParticleAnimationType.Explosion;
            // The integer Random.Range excludes its maximum, so this yields 0 to 4. Every value
            // maps to a case, so the Explosion default is never used.
            switch (Random.Range(0, 5))
            {
                case 0:
                    particleAnimation = GroundExplosion.ParticleAnimationType.Smoke;
                    break;
                case 1:
                    particleAnimation = GroundExplosion.ParticleAnimationType.Smoke2;
                    break;
                case 2:
                    particleAnimation = GroundExplosion.ParticleAnimationType.FireSmall;
                    break;
                case 3:
                    particleAnimation = GroundExplosion.ParticleAnimationType.Smoke3;
                    break;
                case 4:
                    particleAnimation = GroundExplosion.ParticleAnimationType.SingleRed;
                    break;
            }

            GroundExplosion.CreateExplosion(m_SpriteRenderer, particleAnimation, true);
        });
        // As with enemy furniture, the interval is fixed once and repeats forever.
        animateSequence.AppendInterval(Random.Range(0.35f, 1.0f));
        animateSequence.SetLoops(-1);
    }

    #endregion
}
