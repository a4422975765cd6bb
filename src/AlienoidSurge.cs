/*
 * A pooled enemy that crosses the play area in a straight horizontal line, from past the right
 * edge of the world bounds to past the left edge, with a random height, speed and tint. The pool
 * calls RetrieveFromPool to reset armour, show the object and hide the sprite at zero alpha and
 * scale. Run then places it, starts the fade-in and starts the linear move tween. If the move
 * completes, the sprite fades out and a coroutine returns the object to the pool 1.25 s later. If
 * OnDestroyed runs first, it reports the kill, spawns an explosion, plays a sound, scores, and
 * returns the object to the pool at once.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using HSGlobals;
using static HSGlobals.GameGlobals;
using UnityEngine;

[RequireComponent(typeof(SpriteRenderer))]
public class AlienoidSurge : MonoBehaviour, IPoolableGameObject
{
    /// <summary>
    /// World units added beyond each horizontal bound, so the path starts 150 units right of
    /// maxBounds.x and ends 150 units left of minBounds.x.
    /// </summary>
    private const float BoundsOffset = 150;

    public int _HitScore = 1;
    public EnemyExplosion.EnemyExplosionTypes _ExplosionType = EnemyExplosion.EnemyExplosionTypes.PurpleBlast;

    private Vector2 _targetPosition = new Vector2(0, 0);
    private GameGlobals.EnemySpeeds _attackSpeed = GameGlobals.EnemySpeeds.Fast;

    private SoundFxPlayer _soundPlayer;
    private SpriteRenderer _spriteRenderer;
    private Collider2D _collider;
    private Armour _armour;
    private GameplayManager _gameplayManager;

    private Tweener _moveTween;

    /// <summary>
    /// An inactive object counts as free, so the SetActive(false) in ResetForPool is what hands the
    /// object back to the pool.
    /// </summary>
    public bool IsAvailable { get { return !gameObject.activeSelf; } }

    public void ResetForPool()
    {
        if (_moveTween != null)
        {
            // Killing the move tween keeps its OnComplete fade and Teardown from firing on an
            // object that is already back in the pool or reused.
            _moveTween.Kill(transform);
        }
        if (_spriteRenderer != null)
        {
            // Stops tweens whose target is the sprite renderer, so a fade still running cannot
            // carry over into the next use.
            _spriteRenderer.DOKill();
        }

        gameObject.SetActive(false);
    }

    public void RetrieveFromPool()
    {
        _armour.Reset();
        gameObject.SetActive(true);
        // Starts fully transparent and at zero scale, so Run's AnimateFadeAndScale call brings the
        // sprite in from nothing.
        SpriteHelper.SetAlpha(_spriteRenderer, 0.0f, true);
        _spriteRenderer.gameObject.transform.localScale = new Vector3(0.0f, 0.0f, 0.0f);
        if (_collider != null)
        {
            _collider.enabled = true;
        }
    }

    public void Run()
    {
        var startXPos = 0f;
        var startYPos = 0f;
        var endXPos = 0f;
        var endYPos = 0f;

        startXPos = GameWorld.instance.maxBounds.x + BoundsOffset;
        endXPos = GameWorld.instance.minBounds.x - BoundsOffset;

        // The float overload of Random.Range includes both ends, so the height can be any value
        // between the bounds. Setting endYPos to the same value keeps the path level.
        startYPos = UnityEngine.Random.Range(GameWorld.instance.minBounds.y, GameWorld.instance.maxBounds.y);
        endYPos = startYPos;

        transform.position = new Vector3(startXPos, startYPos, 0);
        _targetPosition = new Vector3(endXPos, endYPos, 0);

        // This default is always overwritten, because Random.Range(0, 3) on ints returns only 0, 1
        // or 2 and each value has a case.
        _attackSpeed = GameGlobals.EnemySpeeds.Fast;

        switch (UnityEngine.Random.Range(0, 3))
        {
            case 0:
                _attackSpeed = GameGlobals.EnemySpeeds.MediumSlow;
                break;
            case 1:
                _attackSpeed = GameGlobals.EnemySpeeds.Medium;
                break;
            case 2:
                _attackSpeed = GameGlobals.EnemySpeeds.Fast;
                break;
        }

        switch (UnityEngine.Random.Range(0, 3))
        {
            case 0:
                _spriteRenderer.color = ColourHelper.RedColour;
                break;
            case 1:
                _spriteRenderer.color = ColourHelper.YellowColour;
                break;
            case 2:
                _spriteRenderer.color = ColourHelper.CyanColour;
                break;
        }

        // Fades and scales the sprite in over 0.75 s while the move begins.
        SpriteHelper.AnimateFadeAndScale(_spriteRenderer, 1.0f, true, 0.75f);

        StartMove();
    }

    // Use this for initialization
    void Awake () 
    {
        _soundPlayer = AudioUtils.GetSoundFxPlayer();
        _spriteRenderer = GetComponent<SpriteRenderer>();
        _armour = GetComponent<Armour>();
        _collider = GetComponent<Collider2D>();  

        var game = GameObject.FindGameObjectWithTag(GameObjectTags.Game);
        if (game != null)
        {
            _gameplayManager = game.GetComponent<GameplayManager>();
        }  
    }

    void OnDestroyed()
    {
        GameGlobals.gameEvent.SendEnemyDestroyedEvent(transform.position, EntityType.Horde);

        EnemyExplosion.Create(transform, _ExplosionType);

        _soundPlayer.Play("AlienoidHit");

        if (ScoreHandler.instance != null)
        {
            ScoreHandler.instance.UpdateScore(_HitScore);
        }

        // The multiplier is only credited in surge mode. The gameplay manager stays null if no
        // Game tag was found, in which case no multiplier is credited.
        if (_gameplayManager != null && _gameplayManager.IsSurgeMode && MultiplierHandler.instance != null)
        {
            PlayerSettingManager.Instance.Player(GameGlobals.PlayerNumber).CurrentMultiplier.TargetDestroyed(2);
        }

        ResetForPool();
    }

    private void StartMove()
    {
        // ToDurationSpeed uses the world width, but the path is width plus 300 units long (150
        // past each bound). Linear easing keeps the speed constant along the path.
        _moveTween = transform.DOMove(_targetPosition, GameGlobals.ToDurationSpeed(GameWorld.instance.width, _attackSpeed))
            .SetEase(Ease.Linear)
                .OnComplete(() =>
                {        
                    SpriteHelper.AnimateFadeAndScale(_spriteRenderer, 1.0f, false, 1.0f);
                    // The 1.25 s delay gives the 1 s fade-out time to finish before the object is
                    // deactivated.
                    StartCoroutine(Teardown(1.25f));
                });
    }

    IEnumerator Teardown(float delaySeconds)
    {
        yield return new WaitForSeconds(delaySeconds);
        ResetForPool();
    }
}
