/*
 * Rotates this transform's local z by a relative angle over a set time, and can cancel that
 * rotation.
 */
using UnityEngine;
using DG.Tweening;

public class SentryScan : MonoBehaviour
{
	private Tween _rotateTween;

	public void ScanStart(float scanByAngle, float scanSpeed)
	{
		_rotateTween = transform.DOBlendableLocalRotateBy(new Vector3(0f, 0f, scanByAngle), scanSpeed, RotateMode.LocalAxisAdd);
	}

	public void ScanStop()
	{
		if (_rotateTween == null)
		{
			return;
		}

		_rotateTween.Kill();
	}
}
