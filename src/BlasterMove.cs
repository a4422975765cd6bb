/*
 * Bobs the object vertically on its parent in a loop. Each step tweens its local y to a random
 * target on the other side of zero, between 35 and 100 percent of MaximumExtent from zero, then
 * schedules the next step PauseDuration seconds later. MoveStop only clears the flag, so the loop
 * ends at the next scheduled step.
 */
using UnityEngine;
using DG.Tweening;

public class BlasterMove : MonoBehaviour
{
	bool _allowMove = false;
	Tween _pendingMove;
	public float Speed = 1f;
	public float MaximumExtent = 50f;
	public float PauseDuration = 5f;

	void Start()
	{
		MoveStart();
	}

	public void MoveStart()
	{
		_allowMove = true;
		if (_pendingMove != null && _pendingMove.IsActive())
		{
			_pendingMove.Kill();
		}
		RunMove();
	}

	public void MoveStop()
	{
		_allowMove = false;
	}

	void RunMove()
	{
		if (_allowMove == false)
		{
			return;
		}

		float moveY = 0f;

		bool moveUp = false;
		if (transform.localPosition.y > 0f)
		{
			moveUp = true;
		}
		else if (transform.localPosition.y < 0f)
		{
			moveUp = false;
		}
		else
		{
			var rnd = Random.Range(0, 2);
			moveUp = rnd == 0;
		}

		if (moveUp)
		{
			moveY = -Random.Range(MaximumExtent * 0.35f, MaximumExtent);
		}
		else
		{
			moveY = Random.Range(MaximumExtent * 0.35f, MaximumExtent);
		}

		if (moveY != 0)
		{
			// The time scales with the target's distance from zero: with Speed 1 and an extent of
			// 50, a target of 25 takes 0.5 seconds.
			var duration = Speed * (Mathf.Abs(moveY) / MaximumExtent);
			transform.DOLocalMoveY(moveY, duration);
		}

		if (_allowMove)
		{
			_pendingMove = DOVirtual.DelayedCall(PauseDuration, new TweenCallback(RunMove), false);
		}
	}

}
