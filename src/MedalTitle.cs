/*
 * Renders a medal's name as a scaled, coloured text sprite under this object, for the level and
 * index set by the caller. Each RenderTitle destroys the previous title first, and FadeTo animates
 * its alpha once it exists.
 */
using UnityEngine;

public class MedalTitle : MonoBehaviour {

	GameObject _Title;
	
	public int MedalIndex = 1;
	public int LevelNumber = 1;
	public float Scale = 0.8f;
	public Color Colour = ColourHelper.WhiteColour;
	
	public void RenderTitle()
	{
		if (_Title!=null)
		{
			Destroy(_Title);
		}
		
		// fetch detaiuls
		MedalInfo medalInfo = PlayerSettingManager.Instance.Player(HSGlobals.GameGlobals.PlayerNumber).GetMedalInfo(LevelNumber, MedalIndex);
		
		
		float yPos = 0.0f;
		
		// MedalInfo is used without a null check here, so the level and index must name an
		// existing medal.
		_Title = BuildNameText(medalInfo.MedalName, yPos);
	}
	
	
	public void FadeTo(float fadeTo, float duration)
	{
		if (_Title != null)
		{
			Charset.AnimateAlpha(_Title, fadeTo, duration);
		}
	}
	
	/// <summary>
	/// The text is placed at local x 0 with the given yPos, then scaled and tinted with Colour.
	/// </summary>
	GameObject BuildNameText(string name, float yPos)
	{
		
		Rect titleRect;
		GameObject title = Charset.Instance.GetStringAsSprite(name, out titleRect, HSGlobals.GameGlobals.SortingLayers.HUDElement, HSGlobals.GameGlobals.GameLayers.HUD);
		title.transform.parent = this.transform;
		
		title.transform.localPosition = new Vector3(0.0f, yPos);
		title.transform.localScale = new Vector3(Scale, Scale, Scale);
		Charset.ColourCharSetSprite(title, Colour);
		Debug.Log(Colour);
		return title;
	}
}
