/*
 * Base for explosion effects; every hook is an empty virtual that subclasses override.
 */
using UnityEngine;

public class ExplosionEffect : MonoBehaviour
{
    public virtual void Animate()
    {
    }

    public virtual void Colourize(Color newColour)
    {
    }

    public virtual void SetScale(float scale)
    {
    }
}
