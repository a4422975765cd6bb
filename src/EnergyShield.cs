/*
 * Makes a solid obstacle bob vertically around its starting point with DOTween while pulsing the
 * green channel of its colour effect. Once the collider is turned off, the shield switches to a
 * fixed colour. Start launches the first leg and the colour loop. Each leg's OnComplete sets
 * _readyToMove, and Update then launches the next leg. DisableShield stops both the movement and
 * the colour loop.
 */
using UnityEngine;

using DG.Tweening;
using DG.Tweening.Core;

using static HSGlobals.GameGlobals;

public class EnergyShield : SolidObject
{
    [Tooltip("The directiona that the shield first moves towards.")]
    public VerticalDirection InitialDirection = VerticalDirection.Up;
    [Tooltip("The travel distance of the shield (until it reaches max travel then returns to its original position")]
    public float TravelDistance = 50f;
    [Tooltip("The duration of a single movement about the Y axis.")]
    public float MoveDuration = 5f;
    [Tooltip("The initial delay before the shield will start movement.")]
    public float MoveDelay = 0f;
    [Tooltip("The duration of the colour cycle for the shield ")]
    public float ColourCycleDuration = 0.5f;
    
    /// <summary>
    /// Set by each leg's OnComplete; Update starts the next leg only while this is true.
    /// </summary>
    private bool _readyToMove = true;
    private bool _hasMoved = false;
    private bool _isDisabled = false;
    
    private Vector3 _initialPosition;
    private _2dxFX_ColorRGB _shieldColour;
    private Sequence _alphaSequence;
    private Tweener _moveTween;

    void Awake()
    {
        _shieldColour = GetComponent<_2dxFX_ColorRGB>();
        _collider = GetComponent<BoxCollider2D>();
        _collisionSfx = GetComponent<AudioSource>();
        
        GameObject gameplayManagerRef = GameObject.FindGameObjectWithTag(GameObjectTags.Game);
        if (gameplayManagerRef != null) _gameplayManager = gameplayManagerRef.GetComponent<GameplayManager>();
    }
    
    public override void Start()
    {
        _initialPosition = transform.position;
        _collider.isTrigger = false;   
        Move();
        AnimateColour();
    }
    
    void Update()
    {
        CheckTurnOffCollider();

        if (!_isDisabled && IsColliderOff) DisableShield();
        if (!_isDisabled && _readyToMove) Move();
     
    }
    
    public override void AnimateHitParticles(Vector3 hitPosition, Color particleColour)
    {
        if (_HitParticles == null)
        {
            return;
        }
        
        ExplosionEffect explosionEffect = (ExplosionEffect)Instantiate(_HitParticles);
        
        if (explosionEffect == null)
        {
            return;
        }
        
        explosionEffect.transform.position = hitPosition;
        // Tints hit particles with the shield's current effect colour so they match the pulse, and
        // falls back to the caller's colour when there is no effect.
        if (_shieldColour != null){
            explosionEffect.Colourize(new Color(_shieldColour._ColorR, _shieldColour._ColorG, _shieldColour._ColorB));
        }else{
            explosionEffect.Colourize(particleColour);
        }
        
        explosionEffect.Animate();
    }
    
    public override void PlayCollisionSfx()
    {
        if (_collisionSfx != null) _collisionSfx.Play();
    }
    
    private void Move()
    {
        _readyToMove = false;
        
        float moveSpeed = 0;
        // The first leg travels half the distance, so the shield swings evenly about its start:
        // with 50 and Up it goes +25, then -50, then +50, staying between start-25 and start+25.
        if (!_hasMoved) {
            moveSpeed = TravelDistance * 0.5f;
            if(InitialDirection == VerticalDirection.Down) moveSpeed *= -1;
        } else {
            moveSpeed = TravelDistance;
            // Later legs head back past the starting point: down when above it, otherwise up.
            if (transform.position.y > _initialPosition.y) moveSpeed *= -1;
        }
        
        _moveTween = transform.DOBlendableLocalMoveBy(new Vector3(0f, moveSpeed, 0f), MoveDuration).OnComplete(() => {
            _readyToMove = true;
        });
        
        _hasMoved = true;
    }
    
    private void AnimateColour()
    {
        _alphaSequence = DOTween.Sequence();
        // Green drops to 0 and then rises to 0.5, each step taking ColourCycleDuration, looping
        // forever.
        _alphaSequence.Append(DOTween.To(() => _shieldColour._ColorG, c => _shieldColour._ColorG = c, 0f, ColourCycleDuration));
        _alphaSequence.Append(DOTween.To(() => _shieldColour._ColorG, c => _shieldColour._ColorG = c, 0.5f, ColourCycleDuration));
        _alphaSequence.SetEase(Ease.Linear).SetLoops(-1);
    }
    
    private void DisableShield()
    {
        // Killing the tweens without completing them skips OnComplete, so no new leg is queued;
        // _isDisabled also blocks Move.
        _moveTween.Kill(false);
        _alphaSequence.Kill(false);
        
        // The effect is switched off so the fixed colour set below shows instead of the pulse.
        _shieldColour.enabled = false;
        
        Color offColour = ColourHelper.RGBToUnity(100, 0, 0, 200);
        GetComponent<SpriteRenderer>().color = offColour;
        
        // The Highlight child is optional; when present it gets the same colour.
        Transform highlight = transform.Find("Highlight");
        if (highlight != null) {
            highlight.GetComponent<SpriteRenderer>().color = offColour;
        }
        
        _isDisabled = true;
    }
}
