/*
 * Spawns many particle children and scatters them outward in four quarter-circle sections. Awake
 * instantiates ParticleCount copies of ParticlePrefab at the local origin. Animate tweens each
 * particle to a random distance, and each particle destroys itself when its move ends. Update
 * destroys the parent once no children remain.
 */
using DG.Tweening;
using UnityEngine;

public class ParticleMaxiBurstAnimator : ExplosionEffect
{
  public GameObject ParticlePrefab;
  public int ParticleCount = 60;
  private float _ParticleDuration = 0.75F;

  /// <summary>
  /// Scales each particle, not this object, so the spread distances are unchanged.
  /// </summary>
  public override void SetScale(float scale)
  {
	var particles = GetComponentsInChildren<SpriteRenderer>();
	foreach (var particle in particles)
	{
	  particle.transform.localScale = new Vector3(scale, scale, scale);
	}
  }

  public override void Animate()
  {
	const float toMinDistance = 40F;
	const float toMaxDistance = 150F;

	SpriteRenderer[] particles = transform.GetComponentsInChildren<SpriteRenderer>();
	int particleCount = particles.GetUpperBound(0) + 1;

	float start = 0F;
	float end = 0F;

	// Integer division: 60 particles give 15 per section, with indices 0–14 going to 0–90°, 15–29
	// to 90–180°, and so on. Any remainder is not moved here.
	int particlesPerSection = particleCount / 4;

	for (int section = 0; section < 4; section++)
	{
	  start = section * 90;
	  end = (section + 1) * 90F;

	  for (int index = section * particlesPerSection; index < (section + 1) * particlesPerSection; index++)
	  {
		SpriteRenderer particle = particles[index];

		float distance = UnityEngine.Random.Range(toMinDistance, toMaxDistance);
		Vector3 destination = SpriteHelper.GetRandomPositionOnCircle(new Vector3(0, 0, 0), distance, start, end);

		MoveParticle(particle, destination);
	  }
	}
  }

  // Use this for initialization
  private void Awake()
  {
	for (int i = 0; i < ParticleCount; i++)
	{
	  GameObject instance = Instantiate(ParticlePrefab);
	  instance.transform.parent = transform;
	  instance.transform.localPosition = new Vector3(0, 0, 0);
	}
  }

  // Update is called once per frame
  private void Update()
  {
	if (transform.childCount == 0)
	{
	  Destroy(gameObject);
	}
  }

  private void MoveParticle(SpriteRenderer particle, Vector3 toLocation)
  {
	// The fade to 0.25 alpha starts at 0.5625s and lasts 0.1875s, so it ends with the 0.75s move.
	particle.DOFade(0.25F, _ParticleDuration * 0.25F)
	  .SetDelay(_ParticleDuration * 0.75F);

	particle.transform
	  .DOLocalMove(toLocation, _ParticleDuration, true)
	  .SetEase(Ease.OutExpo)
	  .OnComplete(() =>
	  {
		Destroy(particle.gameObject);
	  });
  }
}
