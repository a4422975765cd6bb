/*
 * Renders the full description of one medal as wrapped text under this object. The medal is chosen
 * by LevelNumber and MedalIndex, which the caller sets before RenderDescription.
 */
using UnityEngine;

public class MedalDescription : MonoBehaviour {

	GameObject _Description;

	public int MedalIndex = 1;
	public int LevelNumber = 1;
	public int LineLength = 40;
	public float Scale = 0.8f;
	public Color Colour = ColourHelper.WhiteColour;

	/// <summary>
	/// The old text object is destroyed before rebuilding, so calling this again replaces the
	/// description rather than stacking it.
	/// </summary>
	public void RenderDescription()
	{
		if (_Description!=null)
		{
			Destroy(_Description);
		}

		// fetch detaiuls
		MedalInfo medalInfo = PlayerSettingManager.Instance.Player(HSGlobals.GameGlobals.PlayerNumber).GetMedalInfo(LevelNumber, MedalIndex);

	
		float yPos = 0.0f;

		_Description = BuildDescriptionLine(medalInfo.MedalDescriptionFull, yPos);
	}


	/// <summary>
	/// Does nothing until RenderDescription has built the text.
	/// </summary>
	public void FadeTo(float fadeTo, float duration)
	{
		if (_Description != null)
		{
			Charset.AnimateAlpha(_Description, fadeTo, duration);

		}
	}

	GameObject BuildDescriptionLine(string description, float yPos)
	{



		Rect titleRect;
		// LineLength sets the wrap width, and the sprite is placed at local origin with Scale and
		// Colour applied.
		GameObject desc = Charset.Instance.GetWrappedStringAsSprite(description, LineLength, out titleRect, 0.25f, true, HSGlobals.GameGlobals.SortingLayers.HUDElement, HSGlobals.GameGlobals.GameLayers.HUD);
		desc.transform.parent = this.transform;

		desc.transform.localPosition = new Vector3(0.0f, yPos);
		desc.transform.localScale = new Vector3(Scale, Scale, Scale);
		Charset.ColourCharSetSprite(desc, Colour);

		return desc;
	}
}
