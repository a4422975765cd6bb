/*
 * An enemy that, once StartMove is called, follows a zigzag Catmull-Rom path up or down the play
 * area under DOTween and fades the music out while it is on screen. Update checks the vertical
 * position against 85% of the world bound in the travel direction; once past it, the path tween is
 * killed and the sprite fades out after a short pause. Hit awards score, maxes the player's
 * multiplier, spawns an explosion and destroys the object at once. Every exit shown here goes
 * through RemoveAlienoid, which fades the music back up. StartMove relies on the audio players
 * that Awake caches.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.SceneManagement;

public class Alienoid : MonoBehaviour 
{
    public int _HitScore;
    public float _moveTime = 10.0f;
    public float _xCurveDistance = 30.0f;
    public float _yCurveDistance = 25.0f;

    public ExplosionEffect _explosion;
    
    private SpriteRenderer _spriteRenderer;
    private MusicPlayer _musicPlayer;
    private SoundFxPlayer _soundPlayer;
    private Sequence _moveSequence;
    private bool _movingUp;
    private bool _isExploding;

    #region Unity Functions

    private void Awake()
    {
        _spriteRenderer = GetComponent<SpriteRenderer>();
        _musicPlayer = AudioUtils.GetMusicPlayer();
        _soundPlayer = AudioUtils.GetSoundFxPlayer();
    }

    private void Start()
    {
    }

    private void Update()
    {
        bool isOutOfBounds = false;
        
        if (_movingUp)
        {
            // With maxBounds.y = 100 the alien counts as out once y exceeds 85; with minBounds.y =
            // -100 it counts as out once y drops below -85. Only the bound in the travel direction
            // is checked.
            isOutOfBounds = (gameObject.transform.position.y > (GameWorld.instance.maxBounds.y * 0.85f));
        }
        else
        {
            isOutOfBounds = (gameObject.transform.position.y < (GameWorld.instance.minBounds.y * 0.85f));
        }
        
        if (isOutOfBounds)
        {
            StartCoroutine(PauseAlienoid(0.35f));
        }
    }

    #endregion
    
    #region Game Logic

    /// <summary>
    /// Builds 11 path points from the current position. With the defaults they are the start, the
    /// start again, then offsets (-30, ±25), (0, ±50), (-30, ±75) and so on, ending at (-30, ±225).
    /// The sign follows movingUp, and the loop's last step is computed but never added.
    /// </summary>
    public void StartMove(bool movingUp)
    {
        List<Vector3> points = new List<Vector3>();
        
        float x = transform.position.x;
        float y = transform.position.y;
        float z = transform.position.z;
        
        float xCurveDistance = _xCurveDistance;
        float yCurveDistance = _yCurveDistance;

        _movingUp = movingUp;
        
        // We use local path to keep it working even if we move the actual GameWorld
        points.Add(new Vector3(x, y, z)); // Just like local path
        
        // Now move it in a curved motion heading upwards or downwards 
        for (int i=0;i<10;i++)
        {
            // Flipping the sign before each step makes x swing back and forth around the start
            // column.
            xCurveDistance *= -1;
            points.Add(new Vector3(x, y, z)); // Just like local path

            x += xCurveDistance;

            if (movingUp)
            {
                y += yCurveDistance;
            }
            else
            {
                y -= yCurveDistance;
            }
        }

        _moveSequence = DOTween.Sequence();

        // The linear ease keeps the pace even over the whole _moveTime. The callback appended
        // after the path removes the alien immediately if it reaches the end without leaving
        // bounds first.
        _moveSequence.Append(
            transform.DOLocalPath(points.ToArray(), _moveTime, PathType.CatmullRom, PathMode.Ignore, 10)
                .SetEase(Ease.Linear));

        _moveSequence.AppendCallback(() =>
        {
            RemoveAlienoid(true);
        });
        
        // Fades the music to silence over one second; RemoveAlienoid brings it back to full.
        _musicPlayer.FadeToVolume(0.0f, 1.0f);
        _soundPlayer.Play("AlienoidArrive");
    }

    // Stop the Alienoid once it has left the play area, then fade it out
    private IEnumerator PauseAlienoid(float delaySeconds)
    {
        // Stop the movement tween 
        _moveSequence.Kill();
        
        // Killing the sequence first also cancels the path-end callback, so only this fade-out
        // removal runs. Meanwhile the alien holds still for the delay, which Update sets to 0.35
        // s.
        yield return new WaitForSeconds(delaySeconds);
            
        RemoveAlienoid(false);
    }
    
    /// <summary>
    /// With true, the object is destroyed at once; with false, the sprite alpha tweens to 0 over
    /// 0.5 s and the object is destroyed when that finishes. Both restore the music volume.
    /// </summary>
    public void RemoveAlienoid(bool destroyImmediately)
    {
        _musicPlayer.FadeToVolume(1.0f, 1.0f);
        if (destroyImmediately)
        {
            Destroy(gameObject);
        }
        else
        {
            // Slowly fade the alien away before destroying it
            _spriteRenderer.DOFade(0.0f, 0.5f).OnComplete((() =>
            {
                Destroy(gameObject);
            }));
        }
    }
    
    public void Hit()
    {
        // Guards against a second hit before the object is gone, so score and events fire only
        // once.
        if (_isExploding)
        {
            return;
        }

        HSGlobals.GameGlobals.gameEvent.SendEnemyDestroyedEvent(transform.position, EntityType.Aliennoid);

        _isExploding = true;

        AnimateExplosion();

        _soundPlayer.Play("ExplosionAlienoid");

        if (ScoreHandler.instance != null)
        {
            ScoreHandler.instance.UpdateScore(_HitScore);
        }

        // The multiplier is maxed only when a MultiplierHandler instance exists, although the call
        // goes through PlayerSettingManager.
        if (MultiplierHandler.instance != null)
        {
            PlayerSettingManager.Instance.Player(HSGlobals.GameGlobals.PlayerNumber).CurrentMultiplier.SetMax();
        }
        
        RemoveAlienoid(true);
    }

    #endregion
    
    public void AnimateExplosion()
    {
        if (_explosion == null) return;

        var explo = Instantiate(_explosion);
        if (explo != null)
        {
            // Spawns at the alien's x and y with z forced to 0.
            explo.transform.position = new Vector3(transform.position.x, transform.position.y, 0.0f);
            explo.Animate();
        }
    }
}
