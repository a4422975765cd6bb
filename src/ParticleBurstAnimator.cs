/*
 * Sends child sprites out in a star and destroys the effect once they finish. Awake collects every
 * SpriteRenderer in the hierarchy. Animate moves the first four straight up, down, right and left,
 * and the next four along the diagonals, each by a random 15 to 35 units. Every particle fades to
 * half alpha over 0.35s. A sequence destroys the object after the same 0.35s.
 */
using DG.Tweening;
using static HSGlobals.GameGlobals;
using UnityEngine;

public class ParticleBurstAnimator : ExplosionEffect
{
  private SpriteRenderer[] _Particles;
  private const float _Min_Distance = 15F;
  private const float _Max_Distance = 35F;

  public override void Animate()
  {
	base.Animate();

	float xDist = 0F;
	float yDist = 0F;

	// Four or more renderers get the axis moves; with fewer, nothing moves and the object is still
	// destroyed.
	if (_Particles.GetUpperBound(0) >= 3)
	{
	  xDist = 0F;
	  yDist = UnityEngine.Random.Range(_Min_Distance, _Max_Distance);
	  MoveParticle(_Particles[0], new Vector3(xDist, yDist));

	  xDist = 0F;
	  yDist = -UnityEngine.Random.Range(_Min_Distance, _Max_Distance);
	  MoveParticle(_Particles[1], new Vector3(xDist, yDist));

	  xDist = UnityEngine.Random.Range(_Min_Distance, _Max_Distance);
	  yDist = 0F;
	  MoveParticle(_Particles[2], new Vector3(xDist, yDist));

	  xDist = -UnityEngine.Random.Range(_Min_Distance, _Max_Distance);
	  yDist = 0F;
	  MoveParticle(_Particles[3], new Vector3(xDist, yDist));
	}

	// The diagonals need at least eight renderers; any beyond index 7 stay put.
	if (_Particles.GetUpperBound(0) >= 7)
	{
	  xDist = UnityEngine.Random.Range(_Min_Distance, _Max_Distance);
	  yDist = UnityEngine.Random.Range(_Min_Distance, _Max_Distance);
	  // Both offsets are drawn separately, so a diagonal reach runs from 15√2 (about 21) to 35√2
	  // (about 49) units.
	  MoveParticle(_Particles[4], new Vector3(xDist, yDist));

	  xDist = -UnityEngine.Random.Range(_Min_Distance, _Max_Distance);
	  yDist = -UnityEngine.Random.Range(_Min_Distance, _Max_Distance);
	  MoveParticle(_Particles[5], new Vector3(xDist, yDist));

	  xDist = -UnityEngine.Random.Range(_Min_Distance, _Max_Distance);
	  yDist = UnityEngine.Random.Range(_Min_Distance, _Max_Distance);
	  MoveParticle(_Particles[6], new Vector3(xDist, yDist));

	  xDist = UnityEngine.Random.Range(_Min_Distance, _Max_Distance);
	  yDist = -UnityEngine.Random.Range(_Min_Distance, _Max_Distance);
	  MoveParticle(_Particles[7], new Vector3(xDist, yDist));
	}

	var seq = DOTween.Sequence();
	// The wait matches the particle move time, so the object is removed as the particles arrive.
	seq.AppendInterval(0.35F);
	seq.AppendCallback(() =>
	{
	  Destroy(gameObject);
	});
	seq.Play();
  }

  public override void Colourize(Color newColour)
  {
	base.Colourize(newColour);

	if (_Particles == null)
	{
	  return;
	}

	foreach (var spriteRenderer in _Particles)
	{
	  spriteRenderer.color = newColour;
	}
  }

  // Use this for initialization
  private void Awake()
  {
	_Particles = GetComponentsInChildren<SpriteRenderer>();
  }

  // Update is called once per frame
  private void Update()
  {
  }

  private void MoveParticle(SpriteRenderer particle, Vector3 toLocation)
  {
	particle.DOFade(0.5F, 0.35F);

	particle.transform
	  .DOBlendableMoveBy(toLocation, 0.35F, true)
	  .SetEase(Ease.Linear);
  }
}
