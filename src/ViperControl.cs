/*
 * Parent of a viper enemy that moves it and coordinates its shell and body. StartMove builds a
 * weaving path across the world width and tweens along it. It then reverses direction and calls
 * itself again until StopMove kills the sequence. ViperShellDestroyed and ViperBodyDestroyed each
 * apply one point of armour damage: the first activates the body and its shadow, the second
 * destroys the viper and, in a boss battle, reports the kill.
 */
using System.Collections.Generic;
using DG.Tweening;
using HSGlobals;
using static HSGlobals.GameGlobals;
using UnityEngine;
using UnityEngine.UI;


public class ViperControl : MonoBehaviour
{
    public float _moveTime = 10f;
    public float _yCurveDistance = 10f;
    public int _loops = 10;

    /// <summary>
    /// Read every frame by the shell and body to mirror their sprites.
    /// </summary>
    private HorizontalDirection _currentDirection = HorizontalDirection.Left;
    private float _xCurveDistance;
    private Armour _armour;

    private GameObject _viperBody = null;
    private GameObject _viperShadow = null;

    private GameplayManager _gameplayManager = null;
    
    private Sequence _moveSequence;
    
    
    public HorizontalDirection CurrentDirection
    {
        get { return _currentDirection; }
    }

    private void Awake()
    {
        GameObject game_object = GameObject.FindGameObjectWithTag(GameGlobals.GameObjectTags.Game);
        if (game_object != null)
        {
            _gameplayManager = game_object.GetComponent<GameplayManager>();
        }
        
        Transform body = transform.Find("Body");
        if (body != null)
        {
            _viperBody = body.gameObject;
        }
        
        Transform shadow = transform.Find("BodyShadow");
        if (shadow != null)
        {
            _viperShadow = shadow.gameObject;
        }
        
        _armour = GetComponent<Armour>();
    }

    private void Start()
    {
        // Horizontal step per loop: a width of 1000 with 10 loops gives 100. Start must run before
        // StartMove, or the step is still 0.
        _xCurveDistance = (GameWorld.instance.width * 1f) / _loops;
    }

    public void StartMove()
    {
        List<Vector3> path = new List<Vector3>();

        float x = transform.position.x;
        float y = transform.position.y;
        float z = transform.position.z;
        
        float x_increment = _xCurveDistance;
        float y_increment = _yCurveDistance;

        path.Add(new Vector3(x, y, z));
        
        // Each pass flips the vertical step, adds the current point, then moves. With 10 loops,
        // steps of 100 and 10, going left from (x0, y0), the path has 11 points: (x0, y0) twice,
        // then (x0 - 100, y0 - 10), (x0 - 200, y0), and so on to x0 - 900.
        for (var i = 0; i < _loops; i++)
        {
            y_increment *= -1;
            path.Add(new Vector3(x, y, z));
            y += y_increment;
            if (_currentDirection == HorizontalDirection.Left)
            {
                x -= x_increment;
            }
            else
            {
                x += x_increment;
            }
        }

        _moveSequence = DOTween.Sequence();
        // CatmullRom smooths the zigzag into curves over _moveTime seconds, and the linear ease
        // keeps the speed even.
        _moveSequence.Append(transform.DOLocalPath(path.ToArray(), _moveTime, PathType.CatmullRom, PathMode.Sidescroller2D, 10).SetEase(Ease.Linear));
        _moveSequence.AppendCallback(delegate()
        {
            // Reverses and rebuilds the path from wherever the viper ended, so the weave repeats
            // until StopMove.
            SetDirection(_currentDirection == GameGlobals.HorizontalDirection.Left ? GameGlobals.HorizontalDirection.Right: GameGlobals.HorizontalDirection.Left);
            
            StartMove();
        });
    }

    public void StopMove()
    {
        _moveSequence.Kill();
    }

    private void SetDirection(HorizontalDirection newDirection)
    {
        _currentDirection = newDirection;
    }

    public void ViperShellDestroyed()
    {
        _armour.TakeDamage(1);
        if (_viperBody != null)
        {
            _viperBody.SetActive(true);
        }
        if (_viperShadow != null)
        {
            _viperShadow.SetActive(true);
        }
        
        
    }

    public void ViperBodyDestroyed()
    {
        _armour.TakeDamage(1);
        
        // Destroy is deferred to the end of the frame, so ViperDestroyed still runs afterwards.
        Destroy(gameObject);
        ViperDestroyed();
    }

    private void ViperDestroyed()
    {
        // _gameplayManager is found by tag in Awake and dereferenced here without a check.
        if (_gameplayManager.CurrentState == GameplayManager.GameplayState.BossBattle)
        {
            if (TargetHandler.instance != null)
            {
                TargetHandler.instance.TargetDestroyed();
            }
        }
    }
}
