using HSGlobals;
using UnityEngine;


public class SolidObject : MonoBehaviour
{
    #region Public Members

    // Hit particles emitted when the object is hit
    public ExplosionEffect _HitParticles;

    // Indicates that this solid object will collide regardless of other settings
    public bool ColliderAlwaysEnabled;

    #endregion


    #region Protected Members

    protected GameplayManager _gameplayManager;

    protected AudioSource _collisionSfx;
    protected Collider2D _collider;

    #endregion


    #region Properties

    /// <summary>
    /// A missing collider counts as off. A trigger collider reports overlaps but does not block
    /// movement.
    /// </summary>
    public bool IsColliderOff
    {
        get
        {
            if (_collider == null)
                return true;

            return _collider.isTrigger;
        }
    }

    #endregion



    #region MonoBehaviour Methods

    private void Awake()
    {
        var _gameManagerObject = GameObject.FindGameObjectWithTag(GameGlobals.GameObjectTags.Game);
        if (_gameManagerObject != null)
            _gameplayManager = _gameManagerObject.GetComponent<GameplayManager>();
    }

    #endregion


    

    /// <summary>
    /// Boss battle, boss run and surge mode turn collision off for every solid object, energy
    /// shields and switch walls included. Otherwise only Retrogamer skill collides.
    /// </summary>
    public virtual bool CanCollideWithSolidObjects()
    {
        if (_gameplayManager == null)
            return false;

        var skillLevel = PlayerSettingManager.Instance.Player(GameGlobals.PlayerNumber).SkillLevel;

        var currentState = _gameplayManager.CurrentState;
        if (currentState == GameplayManager.GameplayState.BossBattle)
            return false;

        if (_gameplayManager.IsBossRunMode)
            return false;

        if (_gameplayManager.IsSurgeMode)
            return false;

        // Energy Shields do not use surge mode... they will also turn off collision for any skill level other than wimp
        // This collider off turn off for wimp is eased off when the shied is destroyed
        if (GetType() == typeof(EnergyShield))
            return true;

        // Switch walls behave in a similar way
        if (GetType() == typeof(SwitchWall))
            return true;
        
        if (skillLevel == GameGlobals.SkillLevel.Retrogamer)
            return true;

        return false;
    }

    public virtual void Start()
    {
        _collider = GetComponent<Collider2D>();
        _collisionSfx = GetComponent<AudioSource>();

        if (!ColliderAlwaysEnabled)
        {
            var skillLevel = PlayerSettingManager.Instance.Player(GameGlobals.PlayerNumber).SkillLevel;
            // The QA skill levels start with a trigger collider, which means no physical collision.
            _collider.isTrigger = skillLevel == GameGlobals.SkillLevel.QALevels || skillLevel == GameGlobals.SkillLevel.QALevelPlusInvincible;
        }
    }

    private void Update()
    {
        CheckTurnOffCollider();
    }

    public virtual void CheckTurnOffCollider()
    {
        // This is one-way: collision can be turned off here but is never turned back on.
        if (!_collider.isTrigger && !CanCollideWithSolidObjects())
            _collider.isTrigger = true;
    }

    public virtual void PlayCollisionSfx()
    {
        if (_collisionSfx != null)
            _collisionSfx.Play();
    }

    public virtual void AnimateHitParticles(Vector3 hitPosition, Color particleColour)
    {
        if (_HitParticles == null)
            return;

        // Hit particles are skipped on roughly half of all hits.
        if (Random.Range(0, 2) == 0)
            return;

        var hitEffect = Instantiate(_HitParticles);
        if (hitEffect == null)
            return;

        hitEffect.transform.position = hitPosition;
        hitEffect.Colourize(particleColour);
        hitEffect.Animate();
    }
}
