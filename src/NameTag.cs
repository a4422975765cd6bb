/*
 * Shows one string on every child Text component and can later shrink and fade it before
 * destroying the object. Awake caches the Text components, Start writes DisplayText into them, and
 * ApplyFadeOut runs a DOTween sequence, optionally after a delay.
 */
using DG.Tweening;
using UnityEngine;

public class NameTag : MonoBehaviour {

	#region Public Properties

	public string DisplayText = "A Name!";

	public Color TagColour = Color.white;
	#endregion

	#region Private Properties

	private UnityEngine.UI.Text[] _text;
	#endregion

	#region Lify Cycle Methods

	// Use this for initialization
	void Awake () {
		_text = GetComponentsInChildren<UnityEngine.UI.Text>();
	}

	// Use this for initialization
	void Start() {
		UpdateText(DisplayText);
	}

	#endregion

	#region Public Methods

	public void UpdateText(string textValue)
	{
		DisplayText = textValue;

		foreach(UnityEngine.UI.Text txt in _text)
		{
			// Only children named exactly "Text" receive TagColour, but every cached Text receives
			// the string.
			if(txt.name == "Text")
			{
				txt.color = TagColour;
			}

			txt.text = DisplayText;
		}
	}

	public void ApplyFadeOut(float afterDuration, float fadeDuration, float fadeToScale)
	{
		if(afterDuration > 0)
		{
			// The delay ignores time scale, so it still elapses while the game's time scale is
			// zero.
			DOVirtual.DelayedCall(afterDuration, delegate { RunFader(fadeDuration, fadeToScale); }, true);
		}
		else
		{
			RunFader(fadeDuration, fadeToScale);
		}
	}

	#endregion

	#region Private Methods



	private void RunFader(float fadeDuration, float fadeToScale)
	{
		if(gameObject == null)
		{
			return;
		}

		Sequence mySequence = DOTween.Sequence();

		// The scale tween comes first and every fade is joined to it, so all of them run together
		// over fadeDuration.
		mySequence.Append(transform.DOScale(new Vector3(fadeToScale, fadeToScale, fadeToScale), fadeDuration ));

		foreach(UnityEngine.UI.Text txt in _text)
		{
			mySequence.Join(txt.DOFade(0f, fadeDuration));
		}

		// The object is destroyed once the sequence completes, so a faded tag cannot be shown
		// again.
		mySequence.OnComplete(delegate { Destroy(gameObject); });


	}

	#endregion
}
