/*
 * A trigger area that damages what enters it without being used up. Each alienoid entering it is
 * hit, and each armour entering it loses one point, every time a collider enters.
 */
using UnityEngine;
using DG.Tweening;

public class PlasmaBlast : MonoBehaviour
{
    /// <summary>
    /// Alienoid is checked before Armour, so an object carrying both only receives Hit.
    /// </summary>
    void OnTriggerEnter2D(Collider2D col)
    {
        Alienoid alienoid = col.gameObject.GetComponent<Alienoid>();
        if (alienoid != null)
        {
            ProcessAlienoidObject(alienoid);
            return;
        }

        Armour armourObject = col.gameObject.GetComponent<Armour>();
        if (armourObject != null)
        {
            ProcessArmourObject(armourObject, true);
            return;
        }
    }

    /// <summary>
    /// One point of damage per entry, and the blast itself is left untouched.
    /// </summary>
    private void ProcessArmourObject(Armour armourObject, bool alwaysDestroyLazerNow = false)
    {
        armourObject.TakeDamage(1);
    }

    private void ProcessAlienoidObject(Alienoid alienoid)
    {
        alienoid.Hit();
    }
}
