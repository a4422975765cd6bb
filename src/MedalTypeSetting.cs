/*
 * Shows one medal row for the player's current medal-info level. The MenuOption child's sprite
 * shows the medal as achieved or not, and the medal name is drawn beside it. RenderSetting rereads
 * the stored level each time, so a redraw after the level changes shows the new level's medal. It
 * starts in yellow, the same colour the options screen uses for unfocused rows.
 */
using UnityEngine;

public class MedalTypeSetting : MonoBehaviour {

	public Sprite MedalComplete;
	public Sprite MedalIncomplete;

	GameObject m_TextObject;

	public float XOffset = 40.0f;
	
	public int MedalNumber = 1;
	
	
	
	// Use this for initialization
	void Start () {
		
		RenderSetting(Color.yellow);
	}
	
	public void RenderSetting(Color textColour)
	{
		if (m_TextObject != null)
		{
			Destroy(m_TextObject);
		}
		
		
		int currentLevel = PlayerSettingManager.Instance.Player(HSGlobals.GameGlobals.PlayerNumber).MedalInfoCurrentLevel;
		int medal = MedalNumber;
		
		MedalInfo medalInfo = PlayerSettingManager.Instance.Player(HSGlobals.GameGlobals.PlayerNumber).GetMedalInfo(currentLevel, medal);
		
		// update the medal
		Transform medalObj = transform.Find("MenuOption");
		// The sprite swap is skipped without error if there is no MenuOption child or it has no
		// SpriteRenderer.
		if (medalObj != null)
		{
			SpriteRenderer sr = medalObj.GetComponent<SpriteRenderer>();
			if (sr != null)
			{
				if (PlayerSettingManager.Instance.Player(HSGlobals.GameGlobals.PlayerNumber).IsMedalAchieved(currentLevel, medal) == true)
				{
					sr.sprite = MedalComplete;
				}
				else
				{
					sr.sprite = MedalIncomplete;
				}
			}
		}
		
		
		
		
		// output the text
		if (medalInfo != null)
		{
			// The text is only rebuilt when medal info exists. Its old object was already
			// destroyed above, so otherwise the row shows no name.
			Rect textRect;
			string medalName = medalInfo.MedalName;
			float scale = 0.85f;
			GameObject medalText = Charset.Instance.GetStringAsSprite(medalName, out textRect, HSGlobals.GameGlobals.SortingLayers.HUDElement, HSGlobals.GameGlobals.GameLayers.HUD);
			Charset.ColourCharSetSprite(medalText, textColour);
			medalText.transform.parent = this.transform;
			
			medalText.transform.localScale = new Vector3(scale, scale, scale);
			// The width is multiplied by the 0.85 scale before halving, so the scaled left edge
			// sits at XOffset. A width of 100 gives a centre x of 40 + 42.5 = 82.5.
			medalText.transform.localPosition = new Vector3(XOffset + textRect.width * scale * 0.5f, 0.0f);
			
			m_TextObject = medalText;
		}
	}
}
