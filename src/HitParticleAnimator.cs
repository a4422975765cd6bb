/*
 * Bursts four child sprites outward and then destroys the effect. Awake collects every
 * SpriteRenderer in the hierarchy and clears their trails. Animate sends each particle toward a
 * different diagonal quadrant. The particles' tweens are killed at 0.15s and the object is
 * destroyed at 0.5s.
 */
using DG.Tweening;
using static HSGlobals.GameGlobals;
using UnityEngine;

public class HitParticleAnimator : ExplosionEffect
{
  private SpriteRenderer[] _Particles;
  private const float _Max_Distance = 20F;

  public override void Animate()
  {
	base.Animate();

	float xDist = 0F;
	float yDist = 0F;

	// Runs only when exactly four renderers are found; with any other count, nothing moves but the
	// timed kill and destroy still run.
	if (_Particles.GetUpperBound(0) == 3)
	{
	  // Each particle gets a fixed horizontal push of ±20 and a random vertical push of 0 to 20
	  // with the matching sign: right-up, left-up, right-down and left-down.
	  xDist = _Max_Distance;
	  yDist = UnityEngine.Random.Range(0F, _Max_Distance);
	  MoveParticle(_Particles[0], new Vector3(xDist, yDist));

	  xDist = -_Max_Distance;
	  yDist = UnityEngine.Random.Range(0F, _Max_Distance);
	  MoveParticle(_Particles[1], new Vector3(xDist, yDist));

	  xDist = _Max_Distance;
	  yDist = -UnityEngine.Random.Range(0F, _Max_Distance);;
	  MoveParticle(_Particles[2], new Vector3(xDist, yDist));

	  xDist = -_Max_Distance;
	  yDist = -UnityEngine.Random.Range(0F, _Max_Distance);
	  MoveParticle(_Particles[3], new Vector3(xDist, yDist));
	}

	// The kill comes at 0.15s, one third of the 0.45s move and fade.
	DOVirtual.DelayedCall(0.15F, () =>
	{
	  foreach (var particle in _Particles)
	  {
		particle.DOKill();
	  }
	});
	
	DOVirtual.DelayedCall(0.5F, () =>
	{
	  if (gameObject != null)
	  {
		Destroy(gameObject);
	  }
	});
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
	// Clearing trails at spawn stops a trail from being drawn from wherever the prefab was before.
	ClearTrails();
  }

  // Update is called once per frame
  private void Update()
  {
  }

  private void ClearTrails()
  {
	// clear particle trails
	foreach (var particle in _Particles)
	{
	  var particleTrail = particle.GetComponent<TrailRenderer>();
	  if (particleTrail != null)
	  {
		particleTrail.Clear();
	  }
	}
  }

  private void MoveParticle(SpriteRenderer particle, Vector3 toLocation)
  {
	particle.DOFade(0.5F, 0.45F);

	particle.transform
	  .DOBlendableMoveBy(toLocation, 0.45F, true)
	  .SetEase(Ease.Linear);
  }
}
