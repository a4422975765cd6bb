/*
 * Drives level scenes started by LevelSupport.StartLevel with typed keys through Run, and checks
 * the pause menu, the game-over menu, retry and quit. LastHit is the shared path into game over.
 * It leaves the GameOverMenu selected before the caller presses any key. Menu options are reached
 * by counted DownArrow presses, so the tests depend on the order of the options in each menu.
 */
using System.IO;
using HSGlobals;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static TestSupport;

// The level's pause and game-over menus, through the start's level setup and typed keys.
public class PauseGameOverTests
{
    /// The ship's last energy point taken by a damaging object that overlaps it (its trigger contact, SentinelCollider),
    /// then the slow-motion explosion until the game-over menu has slid in.
    static void LastHit()
    {
        // With 1 energy a single hit ends the game.
        Player.CurrentEnergy = 1;
        GameObject shot = Scenes.Obj("Shot");
        BoxCollider2D contact = shot.AddComponent<BoxCollider2D>();
        contact.isTrigger = true;
        // A 40 by 40 trigger centred on the ship lets one short wait register the overlap.
        contact.size = new Vector2(40f, 40f);
        shot.AddComponent<CauseSentinelDamage>();
        shot.transform.position = LevelSupport.Ship.transform.position;
        Run("wait 0.05");
        Assert.Equal(0, Player.CurrentEnergy);
        // Six seconds cover the slow-motion explosion and the menu's slide-in; the game-over state
        // is expected by then.
        Run("wait 6");
        Assert.Equal(GameplayManager.GameplayState.GameOver, LevelSupport.State());
        Assert.True(Menu("GameOverMenu").IsSelected);
    }

    [Fact]
    public void PauseMenuArrivesWhilePausedAndResumeGoesBackToPlay()
    {
        LevelSupport.StartLevel(1);
        Run("P");
        Assert.True(LevelSupport.Gameplay.IsPaused);
        // Pausing stops time at once, but the menu only reports itself selected after 0.3 s of
        // frames.
        Assert.Equal(0f, Time.timeScale);
        Run("wait 0.3");
        Assert.True(Menu("PauseMenu").IsSelected);
        GameObject curtain = GameObject.FindGameObjectWithTag("HUD").transform.Find("HUDCurtain").gameObject;
        Assert.True(curtain.activeSelf); // under the menu
        // Return on the first option resumes: time scale goes back to 1, and both the menu and the
        // curtain go away.
        Run("Return");
        Assert.False(LevelSupport.Gameplay.IsPaused);
        Assert.Equal(1f, Time.timeScale);
        Assert.False(Menu("PauseMenu").IsSelected);
        Assert.False(curtain.activeSelf);
    }

    [Fact]
    public void GameOverMenuAfterTheLastHitAndEndGoesToTheScore()
    {
        LevelSupport.StartLevel(1);
        LastHit();
        // The alien zooms in (to five times its size) on the HUD.
        Run("wait 1");
        Assert.Equal(new Vector3(5f, 5f, 5f), GameObject.FindGameObjectWithTag("HUD").GetComponentInChildren<GameOverAlien>().transform.localScale);
        // The second game-over option leads to EndGameScore, with the time scale back at 1 after
        // the slow motion.
        Run("DownArrow", "Return", "wait 2");
        Assert.Equal("EndGameScore", SceneManager.ActiveSceneName);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void RetryReloadsTheSameLevelFromPauseAndFromGameOver()
    {
        LevelSupport.StartLevel(10);
        GameplayManager first = LevelSupport.Gameplay;
        // The second pause option reloads the scene; the old GameplayManager then compares false,
        // as a destroyed Unity object does.
        Run("P", "wait 0.3", "DownArrow", "Return", "wait 2");
        Assert.Equal("Level10", SceneManager.ActiveSceneName);
        Assert.False(first);
        Assert.Equal(1f, Time.timeScale);
        // Frames run until Targets again, so LastHit meets the reloaded ship.
        LevelSupport.RunUntil(() => LevelSupport.State() == GameplayManager.GameplayState.Targets, 15f);

        GameplayManager second = LevelSupport.Gameplay;
        LastHit();
        // Return on the first game-over option retries level 10 with a new manager and full energy
        // of 10.
        Run("Return", "wait 2");
        Assert.Equal("Level10", SceneManager.ActiveSceneName);
        Assert.False(second);
        Assert.Equal(10, Player.CurrentLevel);
        Assert.Equal(10, Player.CurrentEnergy);
    }

    [Fact]
    public void QuitSavesWhatWasChangedInThePauseSettings()
    {
        LevelSupport.StartLevel(1);
        string save = Path.Combine(Application.persistentDataPath, "1_save.dat");
        // The third pause option opens the settings. DownArrow then LeftArrow lowers the second
        // setting one step, and Escape returns to the pause menu without writing the save file.
        Run("P", "wait 0.3", "DownArrow", "DownArrow", "Return", "wait 1");
        Assert.True(Menu("MenuSettings").IsSelected);
        Run("DownArrow", "LeftArrow", "Escape");
        Assert.True(Menu("PauseMenu").IsSelected);
        Assert.False(File.Exists(save));
        // The fifth pause option quits, which writes the player's save file.
        Run("DownArrow", "DownArrow", "DownArrow", "DownArrow", "Return");
        Assert.True(File.Exists(save));

        // The data is reset and then loaded, so the Low_3 music volume can only have come from the
        // file written on quit.
        PlayerSettingManager.Instance.ResetPlayerData(GameGlobals.PlayerNumber, false);
        PlayerSettingManager.Instance.Load(GameGlobals.PlayerNumber, () => { });
        Assert.Equal(GameGlobals.VolumeLevel.Low_3, Player.MusicVolume);
    }
}
