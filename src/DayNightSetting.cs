/*
 * Shows the current player's day/night cycle flag as an "On" or "Off" text sprite beside this
 * object. RenderSetting can be called again after the flag changes, and it replaces the old
 * sprite.
 */
using UnityEngine;
using HyperSentinel.Localization;
using GameGlobals = HSGlobals.GameGlobals;

public class DayNightSetting : MonoBehaviour {
    public float XOffset = 20f;

    private GameObject m_TextObject;

    public void RenderSetting() {

        // The previous label is destroyed first, so repeated calls leave only one sprite under
        // this object.
        if(m_TextObject != null) {
            Destroy(m_TextObject);
        }

        string s = string.Empty;

        if (PlayerSettingManager.Instance.Player(GameGlobals.PlayerNumber).DayNightCycle == true) {
            s = "On";
        }
        else {
            s = "Off";
        }

        Rect r;
        GameObject go = Charset.Instance.GetStringAsSprite(s, out r, GameGlobals.SortingLayers.Foreground, GameGlobals.GameLayers.Default);

        go.transform.parent = transform;
        // Half the returned width is added so that a sprite centred on its position has its left
        // edge at XOffset. For example, a 40-wide string gives x = 20 + 20 = 40.
        go.transform.localPosition = new Vector3(XOffset + r.width * 0.5f, 0f);
        m_TextObject = go;
    }

    void Start() {
        RenderSetting();
    }
	
}
