/*
 * Flashes a hit by enabling the object's _2dxFX_Color component for 0.2 seconds and then disabling
 * it again.
 */
using System.Collections;
using UnityEngine;

public class HitMaskFlash : MonoBehaviour
{
  private _2dxFX_Color _colourMask;

  // Use this for initialization
  private void Awake()
  {
	_colourMask = GetComponent<_2dxFX_Color>();
  }

  public void Animate()
  {
	StartCoroutine(AnimateHit(0.2F));
  }

  private IEnumerator AnimateHit(float animTime)
  {
	// If the component was not found in Awake, this waits one frame before using it.
	if (_colourMask == null)
	{
	  yield return new WaitForEndOfFrame();
	}
		
	_colourMask.enabled = true;
	yield return new WaitForSeconds(animTime);
	_colourMask.enabled = false;
  }
}
