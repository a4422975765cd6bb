using System.Linq;
using HSGlobals;
using UnityEngine;
using UnityEngine.SceneManagement;
using State = GameplayManager.GameplayState;

// Level scenes for tests, through the start's own level setup: a player as the title makes it, the level loaded as
// mission select loads it, then frames until the ship is in play.
public static class LevelSupport
{
    /// A fresh start, a new player with the level and mode chosen and a new game begun (as mission select does), the
    /// level's scene loaded, then frames through the level intro and the warp-in until the Targets state.
    public static void StartLevel(int level, GameGlobals.GameMode mode = GameGlobals.GameMode.Arcade)
    {
        TestSupport.Fresh();
        PlayerSettingManager.Instance.ResetPlayerData(GameGlobals.PlayerNumber, false);
        PlayerSettingManager.Instance.Load(GameGlobals.PlayerNumber, () => { });
        HyperSentinel.PlayerSettings player = TestSupport.Player;
        player.CurrentLevel = level;
        player.SetGameMode(mode);
        player.StartNewGame(level);
        SceneManager.LoadScene(string.Format("Level{0:00}", level));
        RunUntil(() => State() == global::GameplayManager.GameplayState.Targets, 15f);
    }

    /// Runs frames until the condition holds or the seconds run out; whether it holds.
    public static bool RunUntil(System.Func<bool> done, float seconds)
    {
        for (int i = 0; i < seconds * 60 && !done(); i++)
            UnityHost.Step();
        return done();
    }

    public static GameplayManager Gameplay { get { return GameObject.FindGameObjectWithTag("Game").GetComponent<GameplayManager>(); } }

    public static State State() { return Gameplay.CurrentState; }

    /// The destroyer's ground targets not yet destroyed.
    public static Armour[] Targets()
    {
        return GameObject.FindGameObjectWithTag("Destroyer").GetComponentsInChildren<Armour>().Where(a => !a.destroyed).ToArray();
    }

    /// Destroys every ground target through its own damage path (its Armour), then runs a frame, so the game goes
    /// on to Boss Intro.
    public static void DestroyTargets()
    {
        foreach (Armour target in Targets())
            target.TakeDamage(target._HitsToKill);
        UnityHost.Step();
    }

    public static GameObject Ship { get { return GameObject.FindGameObjectWithTag("Sentinel"); } }
}
