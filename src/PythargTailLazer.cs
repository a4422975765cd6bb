/*
 * Fires a pooled rear laser horizontally from a boss segment when the player's sentinel is inside
 * DetectionRadius on the side the sprite faces. Update requires the controller and segment not
 * destroyed and the segment in front. Fire further requires a non-empty pool with a free object
 * and the segment still in its Shell state. The sprite's flipX decides the facing test, the spawn
 * offset and the shot direction.
 */
using UnityEngine;

public class PythargTailLazer : MonoBehaviour
{
    /// <summary>
    /// The interval between shots is drawn from this range on each check; with the equal defaults
    /// it is a fixed 0.5 s.
    /// </summary>
    public float MinimumFireRate = 0.5f, MaximumFireRate = 0.5f, DetectionRadius = 175;

    SoundFxPlayer _soundPlayer;
    SpriteRenderer _renderer;
    PoolBuilder _rearLazerPool;
    PythargControl _pythargControl;
    PythargSegment _pythargSegment;
    /// <summary>
    /// Zero means no shot has been fired yet.
    /// </summary>
    float _LastFireTime;

    /// <summary>
    /// A fresh random threshold is drawn on every evaluation. With min 0.5 and max 1, an elapsed
    /// 0.7 s can pass on one frame and fail on the next.
    /// </summary>
    bool HasLastFireTimeElapsed
    {
        get
        {
            if (_LastFireTime == 0)
            {
                return true;
            }
            if (Time.time - _LastFireTime > Random.Range(MinimumFireRate, MaximumFireRate))
            {
                return true;
            }
            return false;
        }
    }
    /// <summary>
    /// flipX true means facing left, as PythargSegment sets it for the Left direction, so the
    /// sentinel must then be to the left of this segment.
    /// </summary>
    bool IsInDetectionRadius
    {
        get
        {
            if (_renderer == null || SentinelRender.instance == null)
            {
                return false;
            }
            bool canFire = false;
            float distance = SpriteHelper.DistanceToLocation(_renderer.transform, SentinelRender.instance.transform.position);
            if (distance < DetectionRadius)
            {
                if (_renderer.flipX)
                {
                    canFire = SentinelRender.instance.transform.position.x < transform.position.x;
                }
                else
                {
                    canFire = SentinelRender.instance.transform.position.x > transform.position.x;
                }
            }
            return canFire;
        }
    }

    void Awake()
    {
        _soundPlayer = AudioUtils.GetSoundFxPlayer();
        _renderer = GetComponent<SpriteRenderer>();
        _pythargControl = FindObjectOfType<PythargControl>();
        _pythargSegment = GetComponent<PythargSegment>();
        // The rear laser pool is chosen by the name of its pooled prefab; if several builders
        // match, the last one wins.
        PoolBuilder[] builders = GetComponents<PoolBuilder>();
        foreach (PoolBuilder poolBuilder in builders)
        {
            if (poolBuilder._poolabeGameObject.name == "PythargRearFire")
            {
                _rearLazerPool = poolBuilder;
            }
        }
    }

    void Update()
    {
        if (_pythargControl.IsDestroyed)
        {
            return;
        }
        if (_pythargSegment.IsDestroyed)
        {
            return;
        }
        if (_pythargSegment.CurrentDisplayState == PythargSegment.DisplayState.Behind)
        {
            return;
        }
        if (IsInDetectionRadius)
        {
            if (HasLastFireTimeElapsed)
            {
                Fire();
            }
        }
    }

    void Fire()
    {
        if (_rearLazerPool == null) {
            return;
        }
        if (_rearLazerPool._poolSize == 0)
        {
            return;
        }
        if (!_rearLazerPool.IsAnyAvailable)
        {
            return;
        }
        if (_pythargSegment.CurrentSegmentState != PythargSegment.SegmentState.Shell)
        {
            return;
        }
        // The fire time is stamped before the pool fetch, so the cooldown restarts even if the
        // fetch returns null.
        _LastFireTime = Time.time;

        GameObject fromPool = _rearLazerPool.GetObjectFromPool();
        if (fromPool != null)
        {
            EnemyFire enemyFire = fromPool.GetComponent<EnemyFire>();

            if (enemyFire != null)
            {
                // Clearing the trail stops a reused projectile from drawing a streak from its
                // previous position.
                TrailRenderer trail = fromPool.GetComponent<TrailRenderer>();
                if (trail != null)
                {
                    trail.Clear();
                }
                SpriteRenderer renderer = enemyFire.GetComponent<SpriteRenderer>();
                if (renderer != null)
                {
                    renderer.flipX = _renderer.flipX;
                }
                float yPos = transform.position.y;
                float xPos = transform.position.x;
                float zPos = transform.position.z;
                // Spawns just past the sprite edge on the facing side. Example: x=100, half-width
                // 20 and flipX true give x=75.
                if (_renderer.flipX)
                {
                    xPos -= _renderer.bounds.extents.x + 5;
                }
                else
                {
                    xPos += _renderer.bounds.extents.x + 5;
                }
                Vector3 newPos = new Vector3(xPos, yPos, zPos);
                fromPool.transform.position = newPos;

                Vector3 direction;
                if (_renderer.flipX)
                {
                    direction = new Vector3(-1, 0, 0);
                }
                else
                {
                    direction = new Vector3(1, 0, 0);
                }
                
                enemyFire.Fire(direction);

                _soundPlayer.Play("Lazer6");
            }
        }
    }
}
