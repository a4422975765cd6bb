#region Using Statements

using UnityEngine;
using static HSGlobals.GameGlobals;

#endregion

/// <summary>
/// Pytharg will shoot a long laster straight ahead of it when it can see the Sentinel
/// </summary>
public class PythargFrontLazer : MonoBehaviour 
{

    void Awake()
    {
        //Resource and component initialization
        _soundPlayer = AudioUtils.GetSoundFxPlayer();
        _renderer = GetComponent<SpriteRenderer>();
        _pythargControl = FindObjectOfType<PythargControl>();
        _pythargSegment = GetComponent<PythargSegment>();

        // get lazer pool
        PoolBuilder[] poolBuilders = GetComponents<PoolBuilder>();
        foreach (PoolBuilder pb in poolBuilders)
        {
            if (pb._poolabeGameObject.name == "FireLong")
            {
                _frontLazerPool = pb;
            }
        }
    }

    #region Display

    /// <summary>
    /// Update is called once per frame
    /// </summary>
    void Update() 
	{
        // Every bail-out below leaves the fire timer untouched, so the head can shoot as soon as
        // it becomes eligible again.
        if (_pythargControl.IsDestroyed)
        {
            return;
        }

        // Stops the beams once the head's explosion sequence has begun.
        if (_pythargSegment.CurrentSegmentState == PythargSegment.SegmentState.Termination)
        {
            return;
        }

        // While the head is drawn behind the scenery it must not shoot, so beams never come from
        // an unseen head.
        if (_pythargSegment.CurrentDisplayState == PythargSegment.DisplayState.Behind)
        {
            return;
        }

        // if enough time has gone since the last fire and a ship is detected, fire
        if (IsInDetectionRadius && HasLastFireTimeElapsed)
        {
            Fire();
        }
	}

    /// <summary>
    /// Shoot a lazer. We are shooting out of the top and bottom hands.
    /// </summary>
    private void Fire()
    {
        if (_frontLazerPool == null)
        {
            return;
        }
        if (_frontLazerPool._poolSize == 0)
        {
            return;
        }
        if (!_frontLazerPool.IsAnyAvailable)
        {
            return;
        }

        // Stamped once before the loop so both beams count as a single volley for the fire-rate
        // check.
        _LastFireTime = Time.time;

        // Two beams, offset 5 units above and below the head's centre.
        for(int i=0; i < 2; i++)
        {
            GameObject fireObject = _frontLazerPool.GetObjectFromPool();
            if (fireObject != null)
            {
                EnemyFire fireCmd = fireObject.GetComponent<EnemyFire>();
                if (fireCmd != null)
                {
                    float y = (i == 0) ? gameObject.transform.position.y + 5f : gameObject.transform.position.y - 5f;
                    float x = gameObject.transform.position.x;
                    float z = gameObject.transform.position.z;

                    // if we are fointed right, we are firing to the right, watch renderer size and position
                    if (_renderer.flipX)
                    {
                        // The right-facing offset is 15 past the sprite edge but the left-facing
                        // one only 2, so the spawn points are not mirror images; keep them in step
                        // with the sprite art.
                        x += (_renderer.bounds.extents.x + 15f);
                    }
                    else // if we are fointed left, we are firing to the left, watch renderer size and position
                    {
                        x -= (_renderer.bounds.extents.x + 2f);
                    }

                    Vector3 location = new Vector3(x, y, z);

                    fireObject.transform.position = location;

                    Vector3 direction;
                    if (_renderer.flipX) // right firing
                    {
                        direction = new Vector3(1f, 0);
                    }
                    else // left firing
                    {
                        direction = new Vector3(-1f, 0);
                    }

                    fireCmd.Fire(direction);
                    _soundPlayer.Play("Lazer5", 0f);
                }
            }
        }
    }

    #endregion

    #region Member Variables

    // Configuration
    public float MinimumFireRate = 0.5f;
    /// <summary>
    /// Min and max are equal by default, so the random interval is a fixed 0.5 seconds until they
    /// are set apart.
    /// </summary>
    public float MaximumFireRate = 0.5f;
    public float DetectionRadius = 175f;

    // Components
    private SoundFxPlayer _soundPlayer;
    private SpriteRenderer _renderer;

    // References
    private PoolBuilder _frontLazerPool;   // pool for lazers
    private PythargControl _pythargControl; // reference to the main control for pytharg
    private PythargSegment _pythargSegment; // reference to current pythargsegment for overall pytharg

    #endregion

    #region Target Config

    float _LastFireTime = 0f;                       // Last time the enemy fired

    /// <summary>
    /// Can this pytharg segment shoot, based on firing rate and last time fired
    /// </summary>
    private bool HasLastFireTimeElapsed
    {
        get
        {
            if (_LastFireTime == 0)
            {
                return true;
            }

            // A fresh random interval is drawn on every check, so the effective delay varies frame
            // by frame between the two limits.
            if ((Time.time - _LastFireTime) > Random.Range(MinimumFireRate, MaximumFireRate))
            {
                return true;
            }
            return false;
        }
    }

    /// <summary>
    /// True only when the Sentinel is within range and also on the side the sprite faces; flipX set
    /// means facing right.
    /// </summary>
    private bool IsInDetectionRadius
    {
        get
        {
            // require render and target check
            if (_renderer == null || SentinelRender.instance == null)
            {
                return false;
            }

            bool ret = false;

            // if the sentinel is within the detection distance to this object
            if (SpriteHelper.DistanceToLocation(_renderer.transform, SentinelRender.instance.transform.position) < DetectionRadius)
            {
                // determine if this object is facing towards or away from the sentinel
                if (_renderer.flipX)
                {
                    // this object is looking right
                    // if the sentinel is to the right of this object, return true, otherwise false
                    ret = SentinelRender.instance.transform.position.x > gameObject.transform.position.x;
                }
                else
                {
                    // this object is looking left
                    // if the sentinel is to the left of this object, return true, otherwise false
                    ret = SentinelRender.instance.transform.position.x < gameObject.transform.position.x;
                }
            }

            return ret;
        }
    }

    #endregion
}
