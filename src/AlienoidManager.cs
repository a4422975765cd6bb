/*
 * Spawns enemy Alienoid clones at random intervals while gameplay runs. Awake finds the gameplay
 * manager and the sentinel's motion and sprite renderer by tag, and Start schedules the first
 * release. Update does nothing until both sentinel components exist, or while surge mode is on.
 * Otherwise it releases a clone once the timer has passed, the release cap isn't reached and the
 * state isn't the destruct sequence. Each clone is placed a fixed distance from the sentinel
 * horizontally, at the top or bottom world bound, and is told which way to move; then the timer is
 * reset.
 */
using HSGlobals;
using System.Collections.Generic;
using UnityEngine;

public class AlienoidManager : MonoBehaviour
{
    /// <summary>
    /// Prefab pool that clones are picked from at random; an empty list stops all spawning.
    /// </summary>
    public List<Alienoid> _AvailableAlienoids = new List<Alienoid>();

    /// <summary>
    /// Bounds in seconds for the gap between releases. Random.Range with floats includes both ends,
    /// so at Time.time 100 the next release falls between 120 and 140.
    /// </summary>
    public float _MinTimer = 20.0f;
    public float _MaxTimer = 40.0f;
    

    private float _NextAlienoidTime;
    /// <summary>
    /// Only ever incremented, so once it reaches GameGlobals.Alienoid_LevelMax no more clones are
    /// released by this component.
    /// </summary>
    private int _AlienoidsReleased;

	GameplayManager _gameplayManager;
	SentinelMotion _sentinelMotion;
	SpriteRenderer _sentinelSpriteRenderer;

    private float GetNextAlienoidTime()
    {
        return Time.time + UnityEngine.Random.Range(_MinTimer, _MaxTimer);
    }

	void Awake(){
		GameObject gameObject = GameObject.FindGameObjectWithTag (GameGlobals.GameObjectTags.Game);
		if (gameObject != null) {
			_gameplayManager = gameObject.GetComponent<GameplayManager> ();
		}

		GameObject sentinelObject = GameObject.FindGameObjectWithTag (GameGlobals.GameObjectTags.Sentinel);
		if (sentinelObject != null) {
			_sentinelMotion = sentinelObject.GetComponent<SentinelMotion> ();
			_sentinelSpriteRenderer = sentinelObject.GetComponent<SpriteRenderer> ();
		}
	}

	// Use this for initialization
	void Start ()
	{
		_NextAlienoidTime = GetNextAlienoidTime ();
	}

    private bool IsAnyAlienoidsLeft
    {
        get
        {
            return (_AlienoidsReleased < GameGlobals.Alienoid_LevelMax);
        }
    }

    private bool HasNextAlienoidTimeElapsed
    {
        get
        {
            // Strictly greater, so a release can't happen on the exact frame the timer value is
            // reached.
            if (Time.time > _NextAlienoidTime)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }

	// Update is called once per frame
	void Update ()
	{
		if (_sentinelMotion == null) {
			return;
		}

		if (_sentinelSpriteRenderer == null) {
			return;
		}

		if (_gameplayManager.IsSurgeMode) {
			return;
		}

        if (_AvailableAlienoids.Count > 0 && IsAnyAlienoidsLeft && HasNextAlienoidTimeElapsed && (_gameplayManager.CurrentState != GameplayManager.GameplayState.DestructSequence))
        {
            // Choose an alienoid
            int alienoidIndex = UnityEngine.Random.Range(0, _AvailableAlienoids.Count);

			// Instantiate one
            GameObject cloned = (GameObject)Instantiate(_AvailableAlienoids[alienoidIndex].gameObject);
            Alienoid alienoid = cloned.GetComponent<Alienoid>();
            bool isDownwards = false;

			// Determine y pos
			float yPos = 0;
			float xPos = 0.0f;

			// Five sprite widths from the sentinel; a width of 8 units puts the clone 40 units
			// away.
			float offScreenDistFromSentinel = _sentinelSpriteRenderer.bounds.size.x * 5.0f;

			// Offset x pos by direction
			if (_sentinelMotion.IsFlipping) {
				xPos = _sentinelMotion.transform.position.x - offScreenDistFromSentinel;
			}
			else if (_sentinelMotion.CurrentDirection == SentinelMotion.Direction.Left) {
				xPos = _sentinelMotion.transform.position.x + offScreenDistFromSentinel;
			}
			else { // right
				xPos = _sentinelMotion.transform.position.x - offScreenDistFromSentinel;
			}

            
			// Integer Range excludes its maximum, so this is a coin toss between 0 and 1. The
			// minimum bound pairs with isDownwards true and the maximum with false.
			if (UnityEngine.Random.Range (0, 2) == 0) {
				yPos = GameWorld.instance.minBounds.y;
				isDownwards = true;
			} else {
				yPos = GameWorld.instance.maxBounds.y;
				isDownwards = false;
			}

            // Only x and y come from the choices above; z is fixed at 1.
            cloned.gameObject.transform.position = new Vector3(xPos, yPos, 1);
			alienoid.StartMove (isDownwards);

			// Set off next timer
			_NextAlienoidTime = GetNextAlienoidTime ();
            _AlienoidsReleased++;
        }
	}
}
