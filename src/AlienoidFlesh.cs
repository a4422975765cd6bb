using UnityEngine;

/// <summary>
/// Fires pooled bullets in random directions from this alien's position.
/// </summary>
public class AlienoidFlesh : MonoBehaviour
{
    private PoolBuilder _fleshPool;
    private float _LastFireTime;

    public float FireRate = 0.25f;

    public bool HasLastFireTimeElapsed
    {
        get
        {
            // Zero means never fired, so the first shot is always allowed.
            if (_LastFireTime == 0f)
                return true;

            if (Time.time - _LastFireTime > FireRate)
                return true;

            return false;
        }
    }
    void Awake()
    {
        // The bullet pool is matched by its prefab name "Fire-Alien"; any other name leaves the
        // alien unable to fire.
        var poolers = GetComponents<PoolBuilder>();
        foreach (var oPool in poolers)
        {
            if (oPool._poolabeGameObject.name == "Fire-Alien")
                _fleshPool = oPool;
        }
    }

    /// <summary>
    /// Communicates with the object pooler to get a bullet object
    /// This is becouse the bullet GameObject is a part of the tag's prefabric
    /// </summary>
    public void Fire()
    {
        AnimateFire(); // here to handle the shoot animation
        _LastFireTime = Time.time;
    }

    /// <summary>
    /// Tells the bullet to animate bullet/bullets and travel in the direction the tag is facing
    /// </summary>
    private void AnimateFire()
    {
        if (_fleshPool == null)
            return;

        if (_fleshPool._poolSize == 0)
            return;

        if (!_fleshPool.IsAnyAvailable)
            return;

        FireFlesh();
    }

    private void FireFlesh()
    {
        var oF = _fleshPool.GetObjectFromPool();

        if (oF != null)
        {
            var enemyFire = oF.GetComponent<EnemyFire>();
            if (enemyFire != null)
            {
                // get the enemy location
                float yPos = transform.position.y;
                float xPos = transform.position.x;
                float zPos = transform.position.z;
                var pos = new Vector3(xPos, yPos, zPos);
                enemyFire.transform.position = pos;
                // Both direction components are random in -1..1 and unnormalised, so any needed
                // normalising happens in EnemyFire.
                enemyFire.Fire(new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), 0));
            }
        }
    }
}
