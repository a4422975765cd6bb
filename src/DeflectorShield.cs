/*
 * Overrides a SolidObject's hit effect so that a hit spawns a coloured circle blast at the impact
 * point. It returns early unless _HitParticles is an ExplosionCircleBlastAnimator. It then places,
 * colours and animates a new copy and starts its reverse animation 0.1 seconds later through a
 * DOTween delayed call.
 */
using DG.Tweening;
using UnityEngine;
using HSGlobals;

public class DeflectorShield : SolidObject
{
	public override void AnimateHitParticles(Vector3 hitPosition, Color particleColour) {

        if (_HitParticles == null) {
            return;
        }

        if (!(_HitParticles is ExplosionCircleBlastAnimator))
        {
            return;
        }
        
       ExplosionCircleBlastAnimator particles = 
            Instantiate(base._HitParticles) as ExplosionCircleBlastAnimator;
		
        if (particles == null) {
            return;
        }

        particles.transform.position = hitPosition;
		particles.Colourize(particleColour);
		particles.Animate();

        DOVirtual.DelayedCall (0.1f, delegate () {
            particles.AnimateBack ();
        });
	}
}
