/*
 * Drives the title scene with typed key commands and checks the results in the menus, the player's
 * settings and the save file. StartTitle, ToMainMenu and ToSettings build on each other, so each
 * test starts from the state the one before it reaches. Every test first calls Fresh, which gives
 * it an empty data folder and the start-of-game statics. The save tests then either clear only the
 * in-memory player or rebuild the host on the same folder, so the only way to get the values back
 * is to read the file.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using HSGlobals;
using HyperSentinel;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static TestSupport;
using Opt = HSGlobals.GameGlobals.MenuOptionType;

// The title scene through the start's own setup and typed commands.
public class TitleSceneTests
{
    /// As a new start past the boot splash: the sign-in service not yet set up, then the title scene.
    static void StartTitle()
    {
        // Only the scene is loaded here, so callers must run Fresh first to get the sign-in flag
        // and data folder of a new start.
        SceneManager.LoadScene("Scenes/Title");
    }

    /// The title, a key press at "press any button", then the main menu's delay and slide.
    static void ToMainMenu()
    {
        StartTitle();
        // Half a second lets the title settle before Space dismisses the prompt; the first test
        // shows the menu is still unselected 0.5 s after the key and selected by 1.5 s.
        Run("wait 0.5", "Space", "wait 1.5");
    }

    static void ToSettings()
    {
        ToMainMenu();
        // Two downs from Play reach Options, as the swap test checks with a net two downs. The
        // last second covers the change from the main menu to the settings menu.
        Run("DownArrow", "DownArrow", "Return", "wait 1");
    }

    [Fact]
    public void TitleReachesMainMenuAfterKeyPress()
    {
        TestSupport.Fresh();
        StartTitle();
        Run("wait 2");
        // Two seconds of the title are enough for sign-in and the English localizations to be in
        // place without any key press.
        Assert.True(GooglePlayGames.PlayGamesPlatform.Instance.localUser.authenticated);
        Assert.Equal("change profile", HyperSentinel.Localization.LocalizationManager.Instance.Value("profile"));
        Assert.NotNull(GameObject.Find("InitialEngagementPrompt"));
        Assert.False(Menu("MenuMain").IsSelected);

        Run("Space", "wait 0.5");
        Assert.Null(GameObject.Find("InitialEngagementPrompt"));
        Assert.False(Menu("MenuMain").IsSelected);
        Run("wait 1");
        Assert.True(Menu("MenuMain").IsSelected);
        Assert.Equal(Opt.Play, Menu("MenuMain").CurrentOptionAction.OptionType);
    }

    [Fact]
    public void OptionRunsAndSwapsMenus()
    {
        TestSupport.Fresh();
        ToMainMenu();
        Run("DownArrow", "DownArrow", "UpArrow", "DownArrow");
        Assert.Equal(Opt.Options, Menu("MenuMain").CurrentOptionAction.OptionType);
        Run("Return", "wait 1");
        Assert.False(Menu("MenuMain").IsSelected);
        Assert.True(Menu("MenuSettings").IsSelected);
        Assert.Equal(Opt.Graphics, Menu("MenuSettings").CurrentOptionAction.OptionType);
        // Graphics is the settings menu's first option; Right then Return leaves the player's
        // graphics mode at Standard.
        Run("RightArrow", "Return");
        Assert.Equal(GameGlobals.GraphicsMode.Standard, Player.GraphicsMode);
    }

    [Fact]
    public void VolumeChangeIsSavedAndLoadedBack()
    {
        string dir = TestSupport.Fresh();
        ToSettings();
        // From Graphics, Down reaches music, where two Lefts give Low_2. The next Down reaches
        // sound, where one Right gives Normal_5, and Escape saves and leaves.
        Run("DownArrow", "LeftArrow", "LeftArrow", "DownArrow", "RightArrow", "Escape", "wait 1");
        Assert.Equal(GameGlobals.VolumeLevel.Low_2, Player.MusicVolume);
        Assert.Equal(GameGlobals.VolumeLevel.Normal_5, Player.SoundVolume);

        // This acts as a relaunch on the same data folder: a new host, the same path and the
        // first-launch prompt flag set again. The in-memory player is reset to defaults, so the
        // later values can only come from the file.
        UnityHost.Reset();
        Application.persistentDataPath = dir;
        InitialEngagementPrompt._firstLaunchOrRelaunch = true;
        PlayerSettingManager.Instance.ResetPlayerData(GameGlobals.PlayerNumber, false);
        Assert.Equal(GameGlobals.VolumeLevel.Normal, Player.MusicVolume);
        ToMainMenu();
        Assert.True(Menu("MenuMain").IsSelected);
        Assert.Equal(GameGlobals.VolumeLevel.Low_2, Player.MusicVolume);
        Assert.Equal(GameGlobals.VolumeLevel.Normal_5, Player.SoundVolume);
    }

    [Serializable]
    public class NotASave
    {
        public static bool Built;
        /// <summary>
        /// Built is set only if a formatter actually constructs an instance, which lets the test
        /// see whether the load deserialized it.
        /// </summary>
        [OnDeserialized] void Deserialized(StreamingContext context) { Built = true; }
    }

    [Fact]
    public void ASaveFileHoldingATypeFromOutsideTheGameIsNotBuilt()
    {
        string dir = TestSupport.Fresh();
        NotASave.Built = false;
#pragma warning disable SYSLIB0011
        // The file goes where player 1's save is read from, but it holds a type the game does not
        // know. Load must not construct it and must leave the defaults, so the level stays at 1.
        using (FileStream file = File.Create(Path.Combine(dir, "1_save.dat"))) new BinaryFormatter().Serialize(file, new NotASave());
        PlayerSettingManager.Instance.Load(GameGlobals.PlayerNumber, () => { });
        Assert.False(NotASave.Built);
        Assert.Equal(1, Player.CurrentLevel);
    }

    [Fact]
    public void VolumeClampsAtBothEnds()
    {
        TestSupport.Fresh();
        ToSettings();
        Run("DownArrow");
        // Twelve steps are more than the range needs, so the volume ends pinned at each end
        // instead of wrapping round.
        for (int i = 0; i < 12; i++) Run("LeftArrow");
        Assert.Equal(GameGlobals.VolumeLevel.Off_0, Player.MusicVolume);
        for (int i = 0; i < 12; i++) Run("RightArrow");
        Assert.Equal(GameGlobals.VolumeLevel.High, Player.MusicVolume);
        // Return on the sound option steps it up like Right: two presses give Normal_6, where a
        // single Right gave Normal_5 in the save test.
        Run("DownArrow", "Return", "Return");
        Assert.Equal(GameGlobals.VolumeLevel.Normal_6, Player.SoundVolume);
    }

    [Fact]
    public void BackFromSettingsSaves()
    {
        string dir = TestSupport.Fresh();
        ToSettings();
        // Moving around the settings writes nothing; the file appears only after Escape leaves the
        // menu.
        Assert.False(File.Exists(Path.Combine(dir, "1_save.dat")));
        Run("DownArrow", "DownArrow", "LeftArrow", "Escape", "wait 1");
        Assert.True(File.Exists(Path.Combine(dir, "1_save.dat")));
        Assert.True(Menu("MenuMain").IsSelected);

        PlayerSettingManager.Instance.ResetPlayerData(GameGlobals.PlayerNumber, false);
        bool loaded = false;
        // The callback has already run when Load returns, so the assert right after it can check
        // the flag. The one Left on sound comes back as Low_3.
        PlayerSettingManager.Instance.Load(GameGlobals.PlayerNumber, () => loaded = true);
        Assert.True(loaded);
        Assert.Equal(GameGlobals.VolumeLevel.Low_3, Player.SoundVolume);
    }
}
