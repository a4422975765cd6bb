/*
 * Fires pooled ArcStreamerLazer objects from this object's position at a fixed rate. Update checks
 * the elapsed-time gate each frame and Fire stamps the time. A shot also needs the PoolBuilder
 * fetched in Awake to hold at least one available object.
 */
using UnityEngine;

public class ArcStreamer : MonoBehaviour
{
    GameObject _arcStreamer;

    PoolBuilder _lazerPool;

    void Awake()
    {
        _lazerPool = GetComponent<PoolBuilder>();
    }

    // Use this for initialization
    void Start ()
    {
    }

    /// <summary>
    /// Zero means no shot yet, so the first Update fires at once.
    /// </summary>
    private float _LastFireTime;
    public float _fireRate = 0.075f;
    
	// Update is called once per frame
	void Update ()
    {
        if (HasLastFireTimeElapsed)
        {
            Fire();
        }
    }

    bool HasLastFireTimeElapsed
    {
        get
        {
            if (_LastFireTime == 0)
            {
                return true;
            }

            // Example: last shot at 2.00 with a rate of 0.075; a frame at 2.07 waits, and one at
            // 2.08 fires.
            if (Time.time - _LastFireTime > _fireRate)
            {
                return true;
            }

            return false;
        }
    }

    void Fire()
    {
        AnimateFire();

        // Stamped even when the pool gave nothing, so a skipped shot still waits a full interval.
        _LastFireTime = Time.time;
    }

    void AnimateFire()
    {
        if (_lazerPool._poolSize == 0)
        {
            return;
        }

        if (_lazerPool.IsAnyAvailable == false)
        {
            return;
        }

        FireLazer();
    }

    void FireLazer()
    {
        GameObject lazerObject = _lazerPool.GetObjectFromPool();

        if (lazerObject != null)
        {
            ArcStreamerLazer arcStreamerLazer = lazerObject.GetComponent<ArcStreamerLazer>();

            if (arcStreamerLazer != null)
            {
                var newY = transform.position.y;
                var newX = transform.position.x;
                var newZ = transform.position.z;
                Vector3 newPosition = new Vector3(newX, newY, newZ);

                arcStreamerLazer.transform.position = newPosition;

                arcStreamerLazer.Fire();
            }
        }
    }
}
