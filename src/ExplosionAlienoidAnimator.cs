using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Explosion effect whose Animate and Colourize only defer to the empty base versions, and whose
/// Animator_Done destroys the hosting GameObject.
/// </summary>
public class ExplosionAlienoidAnimator : ExplosionEffect
{
    
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
    
    public override void Animate()
    {
        base.Animate();
    }

    public override void Colourize(Color newColour)
    {
        base.Colourize(newColour);
    }

    public void Animator_Done()
    {
        Destroy(gameObject);
    }
}
