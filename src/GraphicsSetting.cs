/*
 * Builds a text sprite that names the current player's graphics mode in angle brackets and parents
 * it to this object on the HUD layer. RenderSetting destroys any earlier sprite first, so calling
 * it after each mode change keeps a single label.
 */
using UnityEngine;
using HyperSentinel.Localization;
using GameGlobals = HSGlobals.GameGlobals;

public class GraphicsSetting : MonoBehaviour {
    public float XOffset = 40f;

    private GameObject m_TextObject;

    public void RenderSetting() {

        if (m_TextObject != null) {
            Destroy(m_TextObject);
        }

        string s = string.Empty;

        // Each listed mode maps to its own localization key. A mode not listed here leaves s
        // empty, and that empty string is still passed to GetStringAsSprite.
        switch (PlayerSettingManager.Instance.Player(GameGlobals.PlayerNumber).GraphicsMode) { 
            case GameGlobals.GraphicsMode.Standard:
                s = "<" + LocalizationManager.Instance.Value("standard") + ">";
                break;
            case GameGlobals.GraphicsMode.CRT:
                s = "<" + LocalizationManager.Instance.Value("crt") + ">";
                break;
            case GameGlobals.GraphicsMode.Vibrant:
                s = "<" + LocalizationManager.Instance.Value("vibrant") + ">";
                break;
            case GameGlobals.GraphicsMode.Spectrum:
                s = "<" + LocalizationManager.Instance.Value("spectrum") + ">";
                break;
            case GameGlobals.GraphicsMode.C64:
                s = "<" + LocalizationManager.Instance.Value("c64") + ">";
                break;
        }

        Rect r;
        GameObject go = Charset.Instance.GetStringAsSprite(s, out r, GameGlobals.SortingLayers.HUDElement, GameGlobals.GameLayers.HUD);

        go.transform.parent = transform;
        // Uses the same placement as the other setting labels, x = XOffset + width / 2. With
        // XOffset 40, a 100-wide label sits at x 90.
        go.transform.localPosition = new Vector3(XOffset + r.width * 0.5f, 0f);
        m_TextObject = go;
    }

	void Start () {
        RenderSetting();
	}
	
	void Update () {
	
	}
}
