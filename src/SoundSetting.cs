using UnityEngine;

using HyperSentinel.Localization;

/// <summary>
/// Shows the stored sound volume as "&lt; value &gt;" beside the option, rebuilt on every change.
/// </summary>
public class SoundSetting : MonoBehaviour {
    #region Fields

    public float XOffset = 20f;

    private GameObject m_TextObject;

    #endregion

    #region Public Methods

    /// <summary>
    /// Renders the new setting for Sound
    /// </summary>
    public void RenderSetting() {

        //
        // Clean up the old object first for when we change setting
        //

        if (m_TextObject != null) {
            Destroy(m_TextObject);
        }

        //
        // Display the setting to the user
        //

        // Display Text
		string[] options = new string[] {LocalizationManager.Instance.Value("off"), "1", "2", "3", "4", "5", "6", "7", "8", "9", "10" };
        // The volume's integer value indexes options: 0 shows the localized "off", and 1 to 10
        // show their number. A value above 10 would go past the end of the array.
        string text = string.Format("< {0} >", options[(int) PlayerSettingManager.Instance.Player(HSGlobals.GameGlobals.PlayerNumber).SoundVolume]);
        Rect charsRect;
        GameObject menuTextObject = Charset.Instance.GetStringAsSprite(text, out charsRect, HSGlobals.GameGlobals.SortingLayers.HUDElement, HSGlobals.GameGlobals.GameLayers.HUD);
        menuTextObject.transform.parent = this.transform;

        // Position
        menuTextObject.transform.localPosition = new Vector3(this.XOffset + charsRect.width * 0.5f, 0f);

        // Save a reference to the Loaded Text Object to be Cleaned Up the Next Time we Re-Render
        m_TextObject = menuTextObject;

    }

    #endregion

    #region Monobehaviour Callbacks

    void Start() {
	    RenderSetting();
	}
	
    #endregion

}
