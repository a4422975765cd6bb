/*
 * Fires flesh lazers from a Pytharg segment. Awake keeps the pool whose pooled object is named
 * Fire-Flesh, and Fire draws one shot from it at this object's position. HasLastFireTimeElapsed
 * reports whether FireRate seconds have passed since Fire last ran.
 */
using UnityEngine;
using static HSGlobals.GameGlobals;

public class PythargFlesh : MonoBehaviour
{
    void Awake()
    {
        // get pythargsegment data
        _pythargSegment = GetComponent<PythargSegment>();

        // get fire pool
        PoolBuilder[] poolBuilders = GetComponents<PoolBuilder>();
        // If several pools share that name, the last one found wins; with none, _fleshPool stays
        // null and no shot is fired.
        foreach (PoolBuilder pb in poolBuilders)
        {
            if (pb._poolabeGameObject.name == "Fire-Flesh")
            {
                _fleshPool = pb;
            }
        }
    }

    #region Display

    /// <summary>
    /// Flesh shoots Lazer
    /// </summary>
    public void Fire()
    {
        AnimateFire();

        // Stamped even when AnimateFire skipped the shot, so a blocked attempt still restarts the
        // FireRate wait.
        _LastFireTime = Time.time;
    }

    private void AnimateFire()
    {
        if (_fleshPool == null)
        {
            return;
        }
        if (_fleshPool._poolSize == 0)
        {
            return;
        }
        if (!_fleshPool.IsAnyAvailable)
        {
            return;
        }
        if (_pythargSegment.CurrentSegmentState != PythargSegment.SegmentState.Body)
        {
            return;
        }

        FireLazer();
    }

    private void FireLazer()
    {
        GameObject fireObject = _fleshPool.GetObjectFromPool();
        if (fireObject != null)
        {
            EnemyFire fireCmd = fireObject.GetComponent<EnemyFire>();
            if (fireCmd != null)
            {
                float y = gameObject.transform.position.y;
                float x = gameObject.transform.position.x;
                float z = gameObject.transform.position.z;

                Vector3 location = new Vector3(x, y, z);

                fireCmd.transform.position = location;
                // x and y are each drawn from -1 to 1 with z at 0, giving a random direction such
                // as (0.5, -0.2).
                fireCmd.Fire(new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f)));
            }
        }
    }

    #endregion

    PoolBuilder _fleshPool;

    PythargSegment _pythargSegment;

    #region Firing Config

    float _LastFireTime = 0f;
    public float FireRate = 0.25f;

    public bool HasLastFireTimeElapsed
    {
        get
        {
            // Zero means Fire has never run, so the first shot is allowed at once. With FireRate
            // 0.25 and a last fire at 10.0, this is true only after 10.25.
            if (_LastFireTime == 0)
            {
                return true;
            }
            if ((Time.time - _LastFireTime) > FireRate)
            {
                return true;
            }
            return false;
        }
    }

    #endregion
}
