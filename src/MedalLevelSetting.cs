/*
 * Shows the current medal-info level's name in angle brackets, taken from the player's
 * MedalInfoCurrentLevel. It renders once in Start and again whenever RenderSetting is called.
 */
using UnityEngine;

public class MedalLevelSetting : MonoBehaviour {

	GameObject m_TextObject;

	public float XOffset = 40.0f;

	// Use this for initialization
	void Start () {

		RenderSetting();
	}

	public void RenderSetting()
	{
		if (m_TextObject != null)
		{
			Destroy(m_TextObject);
		}


		int currentLevel = PlayerSettingManager.Instance.Player(HSGlobals.GameGlobals.PlayerNumber).MedalInfoCurrentLevel;

		Rect textRect;
		GameObject levelText = Charset.Instance.GetStringAsSprite("<" + LevelMapper.LevelName(currentLevel) + ">", out textRect, 
		                                                          HSGlobals.GameGlobals.SortingLayers.HUDElement, HSGlobals.GameGlobals.GameLayers.HUD);
		levelText.transform.parent = this.transform;

		
		// The text is centred, so adding half its width puts its left edge at XOffset. For
		// example, a width of 60 gives a centre x of 70.
		levelText.transform.localPosition = new Vector3(XOffset + textRect.width * 0.5f, 0.0f);
		
		m_TextObject = levelText;
	}
}
