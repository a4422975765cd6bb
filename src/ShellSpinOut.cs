/*
 * Flings a shell sprite in a random direction while spinning it, then fades it and destroys it.
 * Start always runs MoveObject and RotateObject. The fade's completion calls AnimationComplete,
 * which kills the stored rotation tween and destroys the object.
 */
using System;
using System.Collections;
using DG.Tweening;
using static HSGlobals.GameGlobals;
using UnityEngine;

public class ShellSpinOut : MonoBehaviour
{
  public VerticalDirection _requiredVerticalDirection;

  private SpriteRenderer _renderer;
  private Tweener _rotateTween;

  public float xRange = 50;
  public float yRange = 100;
  public bool _useRandomVerticalDirection = true;

  // Use this for initialization
  private void Awake()
  {
	_renderer = GetComponent<SpriteRenderer>();
  }

  // Use this for initialization
  private void Start()
  {
	StartCoroutine(MoveObject());
	RotateObject(360F, 1F);
  }

  private IEnumerator MoveObject()
  {
	const float animDuration = 3F;

	// Horizontal travel is uniform in [-xRange, xRange]; vertical travel is always the full
	// yRange, up or down.
	float xDest = UnityEngine.Random.Range(-xRange, xRange);
	float yDest = 0F;

	if (_useRandomVerticalDirection)
	{
	  yDest = UnityEngine.Random.Range(0, 2) == 0 ? yRange : -yRange;
	}
	else
	{
	  yDest = _requiredVerticalDirection == VerticalDirection.Up ? yRange : -yRange;
	}

	transform.DOBlendableMoveBy(new Vector3(xDest, yDest, 0F), animDuration);

	yield return new WaitForSeconds(1F);

	_renderer.DOFade(0F, 0.5F)
	  .OnComplete(AnimationComplete);
  }

  private void RotateObject(float degrees, float duration)
  {
	// The tween reference is kept, so RotateStop can kill this loop without touching other tweens
	// on the transform.
	_rotateTween = transform.DORotate(new Vector3(0F, 0F, degrees), duration, RotateMode.WorldAxisAdd)
	  .SetEase(Ease.Linear)
	  .SetLoops(-1);
  }

  private void RotateStop()
  {
	if (_rotateTween != null)
	{
	  // Passing false kills the tween without first jumping it to its end rotation.
	  DOTween.Kill(_rotateTween, false);
	}
  }

  private void AnimationComplete()
  {
	RotateStop();
	Destroy(gameObject);
  }
}
