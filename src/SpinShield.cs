using System.Linq;
using UnityEngine;
using DG.Tweening;

/// <summary>
/// Shield whose green channel pulses between 0.7 and 1, and whose hit particles take its current
/// tint.
/// </summary>
public class SpinShield : SolidObject
{
    private _2dxFX_ColorRGB _shieldColour;
    public float ColourCycleDuration = 0.5f;

    #region Unity Functions
    
    private void Awake()
    {
        // The base Start runs after this Awake, so these components are set before AnimateColour
        // needs them.
        _collisionSfx = GetComponent<AudioSource>();
        _shieldColour = GetComponent<_2dxFX_ColorRGB>();
    }

    public override void Start()
    {
        base.Start();

        AnimateColour();
    }

    #endregion

    #region Game Logic

    // Override to include the particle colour setting and call it from collision
    public override void AnimateHitParticles(Vector3 hitPosition, Color particleColour)
    {
        // Nothing to do without Explosion effect prefab
        if (_HitParticles == null) return;
        
        var particles = Instantiate(_HitParticles);
        
        if (particles == null) return;
        
        particles.transform.position = hitPosition;
        
        // Set the colour to whatever colour the shield is at 
        if (_shieldColour != null)
        {
            // The particles copy the tint at the moment of impact, so they match the pulse rather
            // than a fixed colour.
            particles.Colourize(new Color(_shieldColour._ColorR, _shieldColour._ColorG, _shieldColour._ColorB));
        }
        else
        {
            particles.Colourize(particleColour);
        }
        
        particles.Animate();
    }

    public override void PlayCollisionSfx()
    {
        if (_collisionSfx != null)
        {
            _collisionSfx.Play();
        }
    }
    
    #endregion
    
    #region Animations
    
    // Cycle the shield's green channel back and forth
    private void AnimateColour()
    {
        var colourSequence = DOTween.Sequence();
        colourSequence.Append(
            DOTween.To(() => _shieldColour._ColorG, c => _shieldColour._ColorG = c, .7f, ColourCycleDuration));
        colourSequence.Append(
            DOTween.To(() => _shieldColour._ColorG, c => _shieldColour._ColorG = c, 1f, ColourCycleDuration));
        // The loop never ends, so it is linked to this object and killed when the object is destroyed.
        colourSequence.SetEase(Ease.Linear).SetLoops(-1).SetLink(gameObject);
    }
    
    #endregion
}
