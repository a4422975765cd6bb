/*
 * Handles the settings menu options for graphics mode, music and sound volume, controls and
 * credits. OptionLeft and OptionRight step a setting one place through its allowed values and pass
 * the result to a render method. That method saves the value on the current player's settings,
 * applies it to the audio where needed, and tells the matching child display component to redraw.
 * OptionRun treats Enter on a value setting as a step right, swaps to the controls menu, or fades
 * to the credits scene. Awake, Start and the render methods all work on PlayerSettingManager's
 * entry for PlayerNumber.
 */
using UnityEngine;

using HyperSentinel.Localization;
using static HSGlobals.GameGlobals;

public class SettingsOptionsRun : MonoBehaviour {

    #region Public Fields
    public float MenuCaptionScale = 2.5f;
    public Color MenuCaptionColour = ColourHelper.WhiteColour;
    #endregion

    #region Private Fields
    /// <summary>
    /// This stays null when no title object is found, and OptionRun checks it before fading the
    /// caption.
    /// </summary>
    private TitleLoader m_titleLoader;
    private MenuSelector m_ParentMenu;
    private GameObject _currentCaption;
    #endregion

    #region Private Methods
    void Awake() {

        GameObject title = GameObject.Find(GameObjectTags.HyperSentinelTitle);
        if (title != null) {
            m_titleLoader = title.GetComponent<TitleLoader>();
        }
    }

	void Start() {
		m_ParentMenu = this.GetComponentInParent<MenuSelector>();
	}

    /// <summary>
    /// Builds the list of Graphics Modes the player may choose from
    /// </summary>
    private EnumNav<GraphicsMode> GetAvailableGraphicsModes() {
        // Standard is always offered. The three retro modes are added only when the store is
        // enabled and the retro graphics purchase is owned, and the list is rebuilt on every call,
        // so a new purchase shows up at once.
        EnumNav<GraphicsMode> modes = new EnumNav<GraphicsMode>();
        modes.Add(GraphicsMode.Standard);

        if (StoreManager.IsStoreEnabled && StoreManager.IsRetroGraphicsPurchased) {
            modes.Add(GraphicsMode.CRT);
            modes.Add(GraphicsMode.Spectrum);
            modes.Add(GraphicsMode.C64);
        }

        return modes;
    }
    #endregion

    #region Public Methods
    /// <summary>
    /// Each case computes one neighbouring value from the saved setting and passes it to its render
    /// method, which stores it.
    /// </summary>
    public void OptionLeft(MenuOptionType optionType) {

        switch (optionType) {
            case MenuOptionType.Graphics:
                GraphicsMode settingValue = GetAvailableGraphicsModes().MoveLeft(PlayerSettingManager.Instance.Player(PlayerNumber).GraphicsMode);
                RenderGraphicsMode(settingValue);

                break;

            case MenuOptionType.Music:
                VolumeLevel musicCurrent = PlayerSettingManager.Instance.Player(PlayerNumber).MusicVolume;
                // Volume steps down one enum value and stops at Off_0, so the level just above
                // Off_0 becomes Off_0 and Off_0 stays Off_0.
                VolumeLevel musicPrevious = musicCurrent == VolumeLevel.Off_0 ? VolumeLevel.Off_0 : (VolumeLevel) ((int) musicCurrent - 1);
                RenderMusicVolume(musicPrevious);

                break;

            case MenuOptionType.Sound:
                VolumeLevel currentSoundVolume = PlayerSettingManager.Instance.Player(PlayerNumber).SoundVolume;
                VolumeLevel previousSoundVolume = currentSoundVolume == VolumeLevel.Off_0 ? VolumeLevel.Off_0 : (VolumeLevel) ((int) currentSoundVolume - 1);
                RenderSoundVolume(previousSoundVolume);
                break;
        }

    }

    public void OptionRight(MenuOptionType optionType) {

        switch (optionType) {
            case MenuOptionType.Graphics:
                // Calls MoveRight, so right steps the opposite way to OptionLeft's MoveLeft.
                GraphicsMode settingValue = GetAvailableGraphicsModes().MoveRight(PlayerSettingManager.Instance.Player(PlayerNumber).GraphicsMode);
                RenderGraphicsMode(settingValue);

                break;

            case MenuOptionType.Music:
                VolumeLevel musicCurrent = PlayerSettingManager.Instance.Player(PlayerNumber).MusicVolume;
                // Clamps at High: stepping right from High stays High.
                VolumeLevel musicNext =  musicCurrent == VolumeLevel.High ? VolumeLevel.High : (VolumeLevel) ((int) musicCurrent + 1);
                RenderMusicVolume(musicNext);

                break;

            case MenuOptionType.Sound:
                VolumeLevel currentSoundVolume = PlayerSettingManager.Instance.Player(PlayerNumber).SoundVolume;
                // This uses the same clamp as music: High stays High, and any other level goes up
                // by one.
                VolumeLevel nextSoundVolume =  currentSoundVolume == VolumeLevel.High ? VolumeLevel.High : (VolumeLevel) ((int) currentSoundVolume + 1);
                RenderSoundVolume(nextSoundVolume);
                break;
        }

    }

    public void OptionRun(MenuOptionType optionType) {

        switch (optionType) {
            case MenuOptionType.Controls:

                // The title fade runs only when a title loader was found in Awake; the menu swap
                // happens either way.
                if (m_titleLoader != null) {
                    m_titleLoader.FadeToCaption(" " + LocalizationManager.Instance.Value("controls") + " ");
                }

                // Open Controls Menu
                m_ParentMenu.SwapMenuTo("MenuControls", true);

                break;

            case MenuOptionType.PauseControls:
                // Here the caption is drawn by this component under the controls menu at (90, 54).
                // Nothing happens when no object is named MenuControls.
                GameObject controlsMenu = GameObject.Find("MenuControls");
                if (controlsMenu != null) {
                    DisplayCaption(" " + LocalizationManager.Instance.Value("controls") + " ", controlsMenu.transform, 90f, 54f);

                    m_ParentMenu.SwapMenuTo(controlsMenu.name, false);
                }

                break;

            // Confirming a value option steps it right, so repeated presses raise a volume until
            // it reaches High.
            case MenuOptionType.Graphics:
                OptionRight(optionType);
                break;

            case MenuOptionType.Music:
                OptionRight(optionType);
                break;

            case MenuOptionType.Sound:
                OptionRight(optionType);
                break;

            case MenuOptionType.Credits:
                SceneFader.Instance.FadeToScene("Credits", false);
                break;
        }
    }
    #endregion

    #region Private Methods
    /// <summary>
    /// Renders and Saves the New Settings Value for Graphics Mode
    /// </summary>
    /// <param name="settingValue">The New Graphics Mode that will be Displayed and Saved</param>
    private void RenderGraphicsMode(GraphicsMode settingValue) {

        // The mode is saved to the player's settings first, so the child GraphicsSetting redraws
        // from the stored value.
        PlayerSettingManager.Instance.Player(PlayerNumber).GraphicsMode = settingValue;
        GraphicsSetting graphicsOption = this.GetComponentInChildren<GraphicsSetting>();
        if (graphicsOption != null) {
            graphicsOption.RenderSetting();
        }
    }

    /// <summary>
    /// Renders and Saves the New Settings Value for Music Volume
    /// </summary>
    /// <param name="settingValue">The New Music Volume that will be Displayed and Saved</param>
    private void RenderMusicVolume(VolumeLevel settingValue) {
        // The value must be saved first, because the Off check below and the child MusicSetting
        // both read it back from the player's settings.
        PlayerSettingManager.Instance.Player(PlayerNumber).MusicVolume = settingValue;

        MusicPlayer musicPlayer = AudioUtils.GetMusicPlayer();

        // Off stops playback. Any other level adjusts the volume if music is already playing, and
        // otherwise restarts the music.
        if (PlayerSettingManager.Instance.Player(PlayerNumber).MusicVolume == VolumeLevel.Off_0) {
            musicPlayer.Stop();
        }
        else {
            if (musicPlayer.IsMusicPlaying) {
                musicPlayer.PlayerChangedVolume();
            }
            else {
                RestartMusic();
            }
        }

        MusicSetting musicOption = this.GetComponentInChildren<MusicSetting>();
        if (musicOption != null) {
            musicOption.RenderSetting();
        }
    }

    private static void RestartMusic()
    {
		// Without an object tagged Game, the MusicTheme track plays directly on the music player;
		// with one, its GameplayManager restarts the level music.
		GameObject game = GameObject.FindGameObjectWithTag(GameObjectTags.Game);
		
        if (game == null)
        {
            MusicPlayer musicPlayer = AudioUtils.GetMusicPlayer();
            musicPlayer.Play("MusicTheme", 1f);
        }
        else {
            game.GetComponent<GameplayManager>().PlayLevelMusic(1f);
        }
    }

    /// <summary>
    /// Renders and Saves the New Settings Value for Sound Volume
    /// </summary>
    /// <param name="settingValue">The New Sound Volume that will be Displayed and Saved</param>
    private void RenderSoundVolume(VolumeLevel settingsValue) {
        // AudioListener.volume is Unity's global master gain, so Off silences all audio heard
        // through the listener.
        PlayerSettingManager.Instance.Player(PlayerNumber).SoundVolume = settingsValue;

        if (PlayerSettingManager.Instance.Player(PlayerNumber).SoundVolume == VolumeLevel.Off_0)
        {
            // Set the Volume Listener
            AudioListener.volume = 0f;
        }
        else
        {
            //
            // We do not touch the SoundFxPlayer VolumeLevels.  We only control
            // the Level via AudioListeners.  This allows us to leave the sound
            // fx player quiet and not accidentally blows our ears...
            //

            SoundFxPlayer soundFxPlayer = AudioUtils.GetSoundFxPlayer();
            // Any level other than Off takes its gain from the sound player's
            // VolumeLevelForPlayer. If no sound player is found, the listener volume keeps its
            // previous value, which is 0 after switching up from Off.
            if (soundFxPlayer != null)
            {
                // Set the Volume Listener
                AudioListener.volume = 1f * soundFxPlayer.VolumeLevelForPlayer;
            }
        }

        // The child SoundSetting redraws itself from the saved value.
        SoundSetting soundOption = this.GetComponentInChildren<SoundSetting>();
        if (soundOption != null) {
            soundOption.RenderSetting();
        }

    }

    #endregion

	#region "Caption Methods"
    /// <summary>
    /// Displays a sprite text caption of the option heading.
    /// </summary>
	public void DisplayCaption(string caption, Transform parentMenu, float xPos, float yPos) {

        // Only one caption is kept per component: the old sprite is destroyed before a new one is
        // built, parented, scaled and tinted.
        if (_currentCaption != null) {
            Destroy(_currentCaption);
        }
		
        Rect charsRect;
        _currentCaption = Charset.Instance.GetStringAsSprite(caption, out charsRect, SortingLayers.HUDElement, GameLayers.HUD);

        //Move into position
        _currentCaption.transform.parent = parentMenu;
        _currentCaption.transform.localScale = new Vector3(this.MenuCaptionScale, this.MenuCaptionScale, this.MenuCaptionScale);
        _currentCaption.transform.localPosition = new Vector3(xPos, yPos, 1);

        // Colour
        Charset.ColourCharSetSprite(_currentCaption, this.MenuCaptionColour);

    }
    #endregion

}
