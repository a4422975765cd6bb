using UnityEngine;

using HyperSentinel;

//------------------------------------------------------------------------------
//-- LevelSetting
//-- render the currently selected level setting
//--
public class LevelSetting : MonoBehaviour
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
			// Destroys the last label before drawing the newly selected level.
			GameObject.Destroy(m_TextObject);
		}

		//-- build level string
		var levelStr = "<" + LevelMapper.CurrentLevelName + ">";

		//-- create string
		Rect spriteRect;
		// The label is shifted right by half its width so its left edge sits at XOffset.
		var charsAsSprite = Charset.Instance.GetStringAsSprite(levelStr, out spriteRect, HSGlobals.GameGlobals.SortingLayers.Foreground, HSGlobals.GameGlobals.GameLayers.Default);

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
