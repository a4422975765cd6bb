/*
 * Holds the sentinel's current input commands behind a static instance. Writers set the raw move
 * axes and button flags. Each getter returns the stored value only while the GameplayManager on
 * the Game-tagged object reports player control, and otherwise returns zero or false. isFiring is
 * built from these gated getters, so it also reads false outside player control.
 */
using UnityEngine;

public class SentinelActions : MonoBehaviour
{
    private GameplayManager _gameplayManager;

    private float _moveVertical;
    private float _moveHorizontal;
    private bool _flip;
    private bool _boost;
    private bool _fire;
    private bool _autoFire;

    /// <summary>
    /// Awake assigns this, so when several exist the one that woke last is the one other code
    /// reads.
    /// </summary>
    public static SentinelActions instance
    {
        get;
        set;
    }

    public float moveVertical 
    {
        get
        {
            return _gameplayManager.IsUnderPlayerControl ? _moveVertical : 0.0f;
        }

        set
        {
            _moveVertical = value;
        }
    }

    public float moveHorizontal
    {
        get
        {
            return _gameplayManager.IsUnderPlayerControl ? _moveHorizontal : 0.0f;
        }

        set
        {
            _moveHorizontal = value;
        }
    }

    public bool flip
    {
        get
        {
            return _gameplayManager.IsUnderPlayerControl ? _flip : false;
        }

        set
        {
            _flip = value;
        }
    }

    public bool boost
    {
        get
        {
            return _gameplayManager.IsUnderPlayerControl ? _boost : false;
        }

        set
        {
            _boost = value;
        }
    }

    public bool fire
    {
        get
        {
            return _gameplayManager.IsUnderPlayerControl ? _fire : false;
        }

        set
        {
            _fire = value;
        }
    }

    public bool autoFire
    {
        get
        {
            return _gameplayManager.IsUnderPlayerControl ? _autoFire : false;
        }

        set
        {
            _autoFire = value;
        }
    }

    public bool isFiring
    {
        get
        {
            // Firing needs fire or autoFire, and boosting suppresses both.
            return (fire || autoFire) && !boost;
        }
    }

    void Awake()
    {
        instance = this;

        GameObject gameoObj = GameObject.FindGameObjectWithTag(HSGlobals.GameGlobals.GameObjectTags.Game);
        // If no Game-tagged object exists, _gameplayManager stays unset, yet every getter reads
        // it.
        if (gameoObj != null)
        {
            _gameplayManager = gameoObj.GetComponent<GameplayManager>();
        }
    }
}
