/*
 * Renders the current player's music volume as "< value >" text beside this object, and replaces
 * any earlier label each time RenderSetting runs.
 */
using UnityEngine;
using HyperSentinel.Localization;
using GameGlobals = HSGlobals.GameGlobals;

public class MusicSetting : MonoBehaviour {
    public float XOffset = 20f;

    private GameObject m_TextObject;

    public void RenderSetting() {

        if (m_TextObject != null) {
            Destroy(m_TextObject);
        }

        // Index 0 is the localized "off" and indices 1 to 10 are the levels. The volume cast to
        // int must therefore lie in 0..10; for example, volume 3 yields "< 3 >".
        string[] options = new string[] {
                LocalizationManager.Instance.Value("off"),
                "1", "2", "3", "4", "5", "6", "7", "8", "9", "10"
            };

        string s = string.Format("< {0} >",
            options[(int)PlayerSettingManager.Instance.Player(GameGlobals.PlayerNumber).MusicVolume]);

        Rect r;
        GameObject go = Charset.Instance.GetStringAsSprite(s, out r, GameGlobals.SortingLayers.HUDElement, GameGlobals.GameLayers.HUD);
        go.transform.parent = transform;
        go.transform.localPosition = new Vector3(XOffset + r.width * 0.5f, 0f);
        m_TextObject = go;
    }

    void Start() {
        RenderSetting();
    }
	
}
