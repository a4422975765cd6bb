/*
 * Grows a score bar open by tweening its vertical scale from zero to one, at Start or whenever Run
 * is called.
 */
using UnityEngine;
using DG.Tweening;

public class ScoreBarRotator : MonoBehaviour
{
	public bool AutoStart = true;
	public float RotationSpeed = 0.35f;
	public float StartDelay;

	RectTransform _Transform;

	private void Awake()
	{
		_Transform = GetComponent<RectTransform>();
	}

	/// <summary>
	/// Use this for initialization
	/// </summary>
	void Start ()
	{
		_Transform.localScale = new Vector3(1f, 0f, 0f);

		if (AutoStart)
		{
			Run();
		}
	}

	public void Run()
	{
		// Exactly zero scales at once; any other delay waits through a DOTween delayed call.
		if (0 == StartDelay)
		{
			this.RotateBar();
		}
		else
		{
			DOVirtual.DelayedCall(StartDelay, this.RotateBar);
		}
	}

	void RotateBar()
	{
		_Transform.DOScaleY(1f, RotationSpeed);
	}
}
