using UnityEngine;

using HyperSentinel;

//------------------------------------------------------------------------------
// TotalCompletionPanel
// manage percent completion display
//
public class TotalCompletionPanel : MonoBehaviour
{
	//--------------------------------------------------------------------
	//-- private

	//-- percent object
	private	GameObject	_percentObject = null;

	//--------------------------------------------------------------------
	//-- properties

	//-- text colour
	public Color TextColour = ColourHelper.WhiteColour;

	//-- text scale
	public float TextScale = 1.0f;

	//--------------------------------------------------------------------
	//-- public

	//------------------------------------------------------------
	//-- BuildPanel
	//-- build percent complete panel
	//--
	public void	BuildPanel()
	{
		//-- get percent
		var percent = PlayerCompletionStatus.GetTotalCompletionPercent(HSGlobals.GameGlobals.PlayerNumber);

		//-- destroy previous
		if (_percentObject != null)
		{
			// Replaces any earlier percent text so that repeated builds do not stack copies.
			GameObject.Destroy(_percentObject);
		}

		//-- create string
		Rect spriteRect;
		var charsAsSprite = Charset.Instance.GetStringAsSprite(percent.ToString() + "%", out spriteRect, HSGlobals.GameGlobals.SortingLayers.HUDElement, HSGlobals.GameGlobals.GameLayers.HUD);

		//-- apply text colour
		Charset.ColourCharSetSprite(charsAsSprite, TextColour);

		//-- parent
		charsAsSprite.transform.parent = transform;

		//-- set local position
		var xPos = -(spriteRect.width * 0.5f - 3.0f);
		// The x offset is multiplied by TextScale because the text is scaled about its centre; for
		// example, a width of 20 gives -(10 - 3) = -7, so the centre sits 7 units left and the
		// text ends at +3 at scale 1.
		charsAsSprite.transform.localPosition = new Vector3(xPos * TextScale, 0.0f, 0.0f);

		//-- set local scale
		charsAsSprite.transform.localScale	= new Vector3(TextScale,  TextScale,  TextScale);

		//-- save as percent object
		_percentObject = charsAsSprite;
	}

}
