using UnityEngine;

using HyperSentinel;
using HyperSentinel.Localization;

//------------------------------------------------------------------------------
//-- SkillSetting
//-- render the currently selected skill setting
//--
public class SkillSetting : MonoBehaviour
{
	//--------------------------------------------------------------------
	//-- private

	//-- charsworth object (string object)
	GameObject	m_TextObject = null;


	//--------------------------------------------------------------------
	//-- properties

	//-- offset to x origin
	public float XOffset = 40.0f;


	//--------------------------------------------------------------------
	//-- public

	//-- RenderSetting
	public void RenderSetting()
	{
		//-- destroy previous render
		if (m_TextObject != null)
		{
			GameObject.Destroy(m_TextObject);
		}

		//-- build skill string
		var skillStr = string.Empty;

		//-- get skill currently selected
		switch (PlayerSettingManager.Instance.Player(HSGlobals.GameGlobals.PlayerNumber).SkillLevel)
		{
		// A skill outside these cases leaves the string empty, so empty text is rendered.
		case HSGlobals.GameGlobals.SkillLevel.QALevels:
			skillStr = "<" + LocalizationManager.Instance.Value("qa") + ">";
			break;

		case HSGlobals.GameGlobals.SkillLevel.QALevelPlusInvincible:
			skillStr = "<" + LocalizationManager.Instance.Value("invincible") + ">";
			break;

		case HSGlobals.GameGlobals.SkillLevel.Normal:
			skillStr = "<" + LocalizationManager.Instance.Value("normal") + ">";
			break;

		case HSGlobals.GameGlobals.SkillLevel.Hard:
			skillStr = "<" + LocalizationManager.Instance.Value("hard") + ">";
			break;

		case HSGlobals.GameGlobals.SkillLevel.Retrogamer:
			skillStr = "<" + LocalizationManager.Instance.Value("retro") + ">";
			break;
		}

		//-- create string
		Rect spriteRect;
		// The label is offset by half its width so its left edge stays at XOffset whatever the
		// text length.
		var charsAsSprite = Charset.Instance.GetStringAsSprite(skillStr, out spriteRect, HSGlobals.GameGlobals.SortingLayers.Foreground, HSGlobals.GameGlobals.GameLayers.Default);

		//-- add charset to mission element
		charsAsSprite.transform.parent = transform;

		//-- set local position
		charsAsSprite.transform.localPosition = new Vector3(XOffset + spriteRect.width * 0.5f, 0.0f);

		//-- keep object
		m_TextObject = charsAsSprite;
	}


	//--------------------------------------------------------------------
	//-- monobehaviour overrides

	//-- called on game start
	void Start()
	{
		RenderSetting();
	}
}
