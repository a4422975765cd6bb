/*
 * Shows the player's medal completion percentage as a text sprite under this object, tinted with
 * TextColour and scaled by TextScale. Each BuildPanel call destroys the previous sprite first, so
 * repeated calls keep only one.
 */
using UnityEngine;

public class MedalCompletionPanel : MonoBehaviour {

	GameObject _percentObject;

	public Color TextColour = ColourHelper.WhiteColour;
	public float TextScale = 1.0f;


	public void BuildPanel()
	{
		int completion = HyperSentinel.PlayerCompletionStatus.GetMedalCompletionPercent(HSGlobals.GameGlobals.PlayerNumber);

		if (_percentObject != null)
		{
			Destroy(_percentObject);
		}


		Rect percentRect;
		GameObject percentText = Charset.Instance.GetStringAsSprite("M" + completion.ToString() + "%", out percentRect, HSGlobals.GameGlobals.SortingLayers.HUDElement, HSGlobals.GameGlobals.GameLayers.HUD);
		Charset.ColourCharSetSprite(percentText, TextColour);
		percentText.transform.parent = this.transform;

		// The offset is half the text width less 4, and it is then scaled. A 40-wide string with
		// scale 1 gives an x of 16.
		float XOffset = percentRect.width * 0.5f - 4.0f;
		percentText.transform.localPosition = new Vector3(XOffset * TextScale, 0.0f, 0.0f);
		percentText.transform.localScale = new Vector3(TextScale, TextScale, TextScale);

		_percentObject = percentText;
	}


}
