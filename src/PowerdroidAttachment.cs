/*
 * Keeps an attached powerdroid for AttachDuration seconds after Start, then replaces it with a
 * star explosion and destroys it.
 */
using UnityEngine;

public class PowerdroidAttachment : MonoBehaviour
{
    public HSGlobals.GameGlobals.PowerdroidTypes PowerdroidType;

    private float _AttachedTime;

    public float AttachDuration = 15f;

    bool HasAttachedTimeElapsed
    {
        get
        {
            // Zero means Start has not run yet, so nothing expires before then.
            if (_AttachedTime == 0)
            {
                return false;
            }

            // Example: attached at 30 with a duration of 15, the first frame after 45 removes it.
            if (Time.time - _AttachedTime > AttachDuration)
            {
                return true;
            }

            return false;
        }
    }

    public void RemoveAttachment()
    {
        DestroyPowerdroidExplosion();

        Destroy(gameObject);
    }

    public void DestroyPowerdroidExplosion()
    {
        EnemyExplosion.Create(transform, EnemyExplosion.EnemyExplosionTypes.Star);
    }


    void Start () {
        _AttachedTime = Time.time;
    }
	
	// Update is called once per frame
	void Update ()
    {
        if (HasAttachedTimeElapsed)
        {
            RemoveAttachment();
        }
    }
}
