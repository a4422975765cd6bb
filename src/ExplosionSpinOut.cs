/*
 * Flings a sprite away and spins it, then fades it out and removes it. Awake caches the renderer
 * and the SentinelMotion on the object tagged as the sentinel. Start detaches the object and runs
 * MoveObject and RotateObject together. MoveObject starts the fade after one second, and the
 * fade's completion calls AnimationComplete, which stops the spin by its tween id and destroys the
 * object.
 */
using System;
using System.Collections;
using DG.Tweening;
using static HSGlobals.GameGlobals;
using UnityEngine;

public class ExplosionSpinOut : MonoBehaviour
{
  public VerticalDirection _requiredVerticalDirection;

  /// <summary>
  /// Each instance gets its own GUID, so killing by this id stops only this object's spin.
  /// </summary>
  private string _tweenKeyRotate = System.Guid.NewGuid().ToString();
  private SentinelMotion _sentinelMotion;
  private SpriteRenderer _renderer;
  public bool AutoStart = true;
  public bool AutoDestroyOnCompletion = true;
  public bool _useRandomVerticalDirection = true;

  // Use this for initialization
  private void Awake()
  {
	_renderer = GetComponent<SpriteRenderer>();
	
	GameObject sentinelObject = GameObject.FindGameObjectWithTag(GameObjectTags.Sentinel);
	if (sentinelObject != null)
	{
	  _sentinelMotion = sentinelObject.GetComponent<SentinelMotion>();
	}
  }

  // Use this for initialization
  private void Start()
  {
	if (AutoStart)
	{
	  // Detaching from the parent keeps later parent movement from carrying the debris along.
	  transform.parent = null;
	  StartCoroutine(MoveObject());
	  // One full turn per second, looped until AnimationComplete kills it.
	  RotateObject(360F, 1F);
	}
  }

  // Update is called once per frame
  private void Update()
  {
  }

  private IEnumerator MoveObject()
  {
	const float animDuration = 3F;

	// Goes right (+50) only while the sentinel faces Left; with no sentinel found it goes left
	// (-50).
	float xDest = _sentinelMotion != null && _sentinelMotion.CurrentDirection == SentinelMotion.Direction.Left ? 50F : -50F;
	float yDest = 0F;

	if (_useRandomVerticalDirection)
	{
	  yDest = UnityEngine.Random.Range(0, 2) == 0 ? 75F : -75F;
	}
	else
	{
	  yDest = _requiredVerticalDirection == VerticalDirection.Up ? 75F : -75F;
	}

	transform.DOBlendableMoveBy(new Vector3(xDest, yDest, 0F), animDuration);

	// The fade begins after one second and lasts 0.5s, so the object is removed about 1.5s into
	// the 3s move.
	yield return new WaitForSeconds(1F);

	_renderer.DOFade(0F, 0.5F)
	  .OnComplete(AnimationComplete);
  }

  private void RotateObject(float degrees, float duration)
  {
	transform.DORotate(new Vector3(0F, 0F, degrees), duration, RotateMode.WorldAxisAdd)
	  .SetEase(Ease.Linear)
	  .SetLoops(-1)
	  .SetId(_tweenKeyRotate);
  }

  private void RotateStop()
  {
	DOTween.Kill(_tweenKeyRotate);
  }

  private void AnimationComplete()
  {
	RotateStop();
	
	if (AutoDestroyOnCompletion)
	{
	  Destroy(gameObject);
	}
  }
}
