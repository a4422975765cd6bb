/*
 * Drives a two-sided result gauge: an enemy bar that fills from one side and an ally bar that
 * fills from the other, each with an icon tracking the bar's end. Awake finds the four children by
 * path and Start zeroes everything. SetEnemyBar and SetAllyBar then apply a size either at once or
 * as a linear DOTween tween on unscaled time, taking longer for larger sizes.
 */
using DG.Tweening;
using UnityEngine;

public class MixerResultGauge : MonoBehaviour {

	public float FullBarDuration = 2F;

	private GameObject _enemyBar;

	private GameObject _allyBar;

	private GameObject _enemyIcon;

	private GameObject _allyIcon;

	// Use this for initialization
	void Awake () {
		_enemyBar = transform.Find("Background/EnemyBar").gameObject;

		_allyBar = transform.Find("Background/AllyBar").gameObject;

		_enemyIcon = transform.Find("Background/EnemyIcon").gameObject;

		_allyIcon = transform.Find("Background/AllyIcon").gameObject;
	}

	void Start() {
		ResetGauge();
	}

	public void SetEnemyBar(float size, bool animate)
	{
		SetBarSize(_enemyBar, size, true, animate);

		SetIconPosition(_enemyIcon, size, true, animate);
	}

	public void SetAllyBar(float size, bool animate)
	{
		SetBarSize(_allyBar, size, false, animate);

		SetIconPosition(_allyIcon, size, false, animate);
	}

	void ResetGauge()
	{
		SetBarSize(_enemyBar, 0F, true, false);

		SetBarSize(_allyBar, 0F, false, false);

		SetIconPosition(_enemyIcon, 0F, true, false);

		SetIconPosition(_allyIcon, 0F, false, false);
	}

	/// <summary>
	/// Changes only the X scale. The ally bar gets a negative scale so it mirrors and grows the
	/// other way, and the instant branch keeps the current Y and Z scale.
	/// </summary>
	void SetBarSize(GameObject bar, float size, bool fromLeftToRight = true, bool animate = true)
	{
		float _newBarScale = 0;

		float _originalBarYScale = bar.transform.localScale.y;

		float _originalBarZScale = bar.transform.localScale.z;

		if (fromLeftToRight)
		{
			_newBarScale = size;
		}
		else
		{
			_newBarScale = -size;
		}

		if (animate)
		{
			bar.transform.DOScaleX(_newBarScale, BarDuration(size)).SetUpdate(true).SetEase(Ease.Linear);
		}
		else
		{
			bar.transform.localScale = new Vector3(_newBarScale, _originalBarYScale, _originalBarZScale);
		}
	}

	/// <summary>
	/// The enemy icon sits 0.06 short of its bar's end, and the ally icon is mirrored from 1, so a
	/// size of 0.25 places it at 1 - 0.25 + 0.06 = 0.81.
	/// </summary>
	void SetIconPosition(GameObject icon, float position, bool fromLeftToRight = true, bool animate = false)
	{
		float _newPosition = 0F;

		float _originalBarYPosition = icon.transform.localPosition.y;

		float _originalBarZPosition = icon.transform.localPosition.z;

		if (fromLeftToRight)
		{
			_newPosition = position - 0.06f;
		}
		else
		{
			_newPosition = 1F - position + 0.06f;
		}

		if (animate)
		{
			icon.transform.DOLocalMoveX(_newPosition, BarDuration(position), false).SetUpdate(true).SetEase(Ease.Linear);
		}
		else
		{
			icon.transform.localPosition = new Vector3(_newPosition, _originalBarYPosition, _originalBarZPosition);
		}
	}

	/// <summary>
	/// Duration is proportional to size, so with the default 2 seconds a half-full bar (0.5)
	/// animates over 1 second and a size of 0 is instant.
	/// </summary>
	float BarDuration(float size)
	{
		return FullBarDuration * size;
	}

}
