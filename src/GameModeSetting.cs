using UnityEngine;

using HyperSentinel;
using HyperSentinel.Localization;

//------------------------------------------------------------------------------
//-- GameModeSetting
//-- render the currently selected game mode setting
//--
public class GameModeSetting : MonoBehaviour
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
			// The previous text is dropped so that each call leaves only one mode label.
			GameObject.Destroy(m_TextObject);
		}

		//-- build game mode string
		var gameModeStr = string.Empty;

		//-- get game mode currently selected
		switch (PlayerSettingManager.Instance.Player(HSGlobals.GameGlobals.PlayerNumber).GameMode)
		{
		case HSGlobals.GameGlobals.GameMode.Arcade:
			// The angle brackets hint that left and right cycle the value.
			gameModeStr = "<" + LocalizationManager.Instance.Value("arcade") + ">";
			break;

		case HSGlobals.GameGlobals.GameMode.Horde:
			gameModeStr = "<" + LocalizationManager.Instance.Value("survival") + ">";
			break;

		case HSGlobals.GameGlobals.GameMode.BossRun:
			gameModeStr = "<" + LocalizationManager.Instance.Value("boss") + ">";
			break;
		}

		//-- create string
		Rect spriteRect;
		// A mode outside these three cases leaves the string empty, so empty text is built.
		var charsAsSprite = Charset.Instance.GetStringAsSprite(gameModeStr, out spriteRect, HSGlobals.GameGlobals.SortingLayers.Foreground, HSGlobals.GameGlobals.GameLayers.Default);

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
