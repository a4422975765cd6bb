using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using HSGlobals;
using HyperSentinel;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine stand-in is one static host, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class TestSupport
{
    /// As a new start of the game: a fresh host (no objects, time 0), an empty data folder, the start's scene
    /// setups registered, and the game's statics as a new process has them (no store, nothing bought, not signed in).
    public static string Fresh()
    {
        UnityHost.Reset();
        UnityEngine.Random.InitState(1); // each test plays the same draws, whatever ran before it
        string dir = Path.Combine(Path.GetTempPath(), "game-tests", Environment.ProcessId.ToString());
        if (Directory.Exists(dir))
            Directory.Delete(dir, true);
        Directory.CreateDirectory(dir);
        Application.persistentDataPath = dir;
        Scenes.RegisterAll();
        InitialEngagementPrompt._firstLaunchOrRelaunch = true;
        GameGlobals.IsSystemPromptDisplayed = false;
        // The store and sign-in flags are private or internal to the game: set back by name.
        typeof(GameGlobals).GetField("_storeManager", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
        StoreManager.m_controller = null;
        StoreManager.IsSurvivalPurchased = StoreManager.IsBossRunPurchased = StoreManager.IsRetroGraphicsPurchased = false;
        typeof(TitleManager).Assembly.GetType("PlatformServiceManager").GetField("isGooglePlayInitialised").SetValue(null, false);
        return dir;
    }

    /// Typed commands; a key is followed by 0.3 s, as menu moves repeat at most every 0.25 s (OptionInput).
    public static void Run(params string[] commands)
    {
        foreach (string c in commands)
        {
            Program.RunCommand(c);
            if (!c.StartsWith("wait")) Program.RunCommand("wait 0.3");
        }
    }

    public static MenuSelector Menu(string name) { return GameObject.Find(name).GetComponent<MenuSelector>(); }

    public static PlayerSettings Player { get { return PlayerSettingManager.Instance.Player(GameGlobals.PlayerNumber); } }

    /// A leaderboard row's column text.
    public static string Cell(ScoreBar bar, string column) { return bar.transform.Find(column).GetComponent<Text>().text; }

    /// The leaderboard's rows shown, each "position score name".
    public static string[] Rows()
    {
        return GameObject.Find("ScoreboardBody").GetComponentsInChildren<ScoreBar>()
            .Select(b => Cell(b, "Pos") + " " + Cell(b, "Score") + " " + Cell(b, "Name")).ToArray();
    }

    /// The game's events as the medals get them, recorded while in use.
    public class Recorder : GameEvent.IGameEventReceiver, IDisposable
    {
        readonly GameEvent.EventBroker broker = GameGlobals.gameEvent;
        public readonly List<GameEvent.Types.GameEvent> Events = new List<GameEvent.Types.GameEvent>();

        public Recorder()
        {
            GameGlobals.gameEvent = new GameEvent.EventBroker(new TimeHandler.GameEventTimeAdapter(),
                new GameEvent.IGameEventReceiver[] { GameGlobals.medalManager, GameGlobals.achievementManager, this });
        }

        public void RecvEvt(GameEvent.Types.GameEvent evt) { Events.Add(evt); }
        public void Dispose() { GameGlobals.gameEvent = broker; }
    }
}
