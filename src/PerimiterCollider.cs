/*
 * Forwards trigger hits on the perimeter to the SentinelCollider on the GameObject named
 * "Sentinel". A collider is reported when its GameObject carries one of the listed enemy,
 * projectile or damage components. The checks run in order, and the first match reports once and
 * returns, so an object carrying several of these components is still reported a single time.
 * Anything else that enters the trigger is ignored.
 */
using UnityEngine;

public class PerimiterCollider : MonoBehaviour 
{
    private SentinelCollider _sentinelCollider;

    void Awake()
    {        
        // The lookup by name runs once in Awake. If no object is named "Sentinel", the reference
        // stays null.
        GameObject g = GameObject.Find("Sentinel");
        if (g != null)
        {
            _sentinelCollider = g.GetComponent<SentinelCollider>();
        }    
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        EnemyFire ebMissile = col.gameObject.GetComponent<EnemyFire>();
        if (ebMissile != null)
        {
            _sentinelCollider.OnPerimiterCollision(col);
            return;
        }

        Hunter hunter = col.gameObject.GetComponent<Hunter>();
        if (hunter != null)
        {
            _sentinelCollider.OnPerimiterCollision(col);
            return;
        }

        SentryLazerBolt sentrylazerbolt = col.gameObject.GetComponent<SentryLazerBolt>();
        if (sentrylazerbolt != null)
        {
            _sentinelCollider.OnPerimiterCollision(col);
            return;
        }

        // Unlike the other checks, this one also searches parent objects, so a collider on a child
        // of a meteorite is reported too.
        Meteorite mete = col.gameObject.GetComponentInParent<Meteorite>();
        if (mete != null)
        {
            _sentinelCollider.OnPerimiterCollision(col);
            return;
        }

        SpinnerRocket spinnerrocket = col.gameObject.GetComponent<SpinnerRocket>();
        if (spinnerrocket != null)
        {
            _sentinelCollider.OnPerimiterCollision(col);
            return;
        }

        // GetComponent with an interface type matches any component that implements
        // IEnemyPlasmaBolt.
        IEnemyPlasmaBolt enemyplasmabolt = col.gameObject.GetComponent<IEnemyPlasmaBolt>();
        if (enemyplasmabolt != null)
        {
            _sentinelCollider.OnPerimiterCollision(col);
            return;
        }

        Enemy enemy = col.gameObject.GetComponent<Enemy>();
        if (enemy != null)
        {
            _sentinelCollider.OnPerimiterCollision(col);
            return;
        }


        CauseSentinelDamage causedamage = col.gameObject.GetComponent<CauseSentinelDamage>();
        if (causedamage != null)
        {
            _sentinelCollider.OnPerimiterCollision(col);
            return;
        }

        CauseSentinelDamageHigh causedamagehigh = col.gameObject.GetComponent<CauseSentinelDamageHigh>();
        if (causedamagehigh != null)
        {
            _sentinelCollider.OnPerimiterCollision(col);
            return;
        }

        Horde horde = col.gameObject.GetComponent<Horde>();
        if (horde != null)
        {
            _sentinelCollider.OnPerimiterCollision(col);
            return;
        }

        return;
    }
}
