/*
 * Moves a smoke particle emitter to a target position and then shuts it off. Awake finds the child
 * ParticleSystem and the F5SPParticleSystemMultiplier component. Start applies ScaleMultiplier
 * and, when AutoRun is set, starts emission and begins the move. When the move completes, emission
 * stops and the object may be destroyed.
 */
using DG.Tweening;
using UnityEngine;

public class SmokeTracker : MonoBehaviour
{
  private ParticleSystem _smoke;
  private F5SPParticleSystemMultiplier _multiplier;

  public bool AutoRun;
  public bool DestroyOnCompletion = true;

  public Vector3 MoveToPosition;
  public float MoveDuration = 1.0F;
  public float ScaleMultiplier = 10F;

  // Use this for initialization
  private void Awake()
  {
	_smoke = GetComponentInChildren<ParticleSystem>();
	_multiplier = GetComponentInChildren<F5SPParticleSystemMultiplier>();
  }

  public void Start()
  {
	// Start is public, so calling it again reapplies the multiplier and, with AutoRun set, starts
	// another move.
	_multiplier.multiplier = ScaleMultiplier;

	if (AutoRun)
	{
	  // Start smoke
	  SetSmokeState(true);

	  Move();
	}
  }

  /// <summary>
  /// Play is called only when stopped and Stop only when playing; with no ParticleSystem found this
  /// does nothing.
  /// </summary>
  private void SetSmokeState(bool active)
  {
	if (_smoke == null)
	  return;

	var smokeParticles = _smoke;
	if (active)
	{
	  if (smokeParticles.isStopped)
	  {
		smokeParticles.Play();
	  }
	}
	else
	{
	  if (smokeParticles.isPlaying)
	  {
		smokeParticles.Stop();
	  }
	}
  }

  private void Move()
  {
	// MoveToPosition is a world position, reached after MoveDuration seconds.
	transform.DOMove(MoveToPosition, MoveDuration)
	  .OnComplete(() =>
	  {
		// Stop the smoke from creating more physical particles
		SetSmokeState(false);

		// Destroy the game object
		if (DestroyOnCompletion)
		{
		  Destroy(gameObject);
		}
	  });
  }
}
