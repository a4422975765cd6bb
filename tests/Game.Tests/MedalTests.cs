// Tests for the game-event bus and medals: a level played through GameGlobals' own broker wins medals and advances achievements; the medal rules hold.
using System;
using System.IO;
using GameEvent.Types;
using GooglePlayGames;
using HSGlobals;
using HyperSentinel;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class MedalTests
    {
        static PlayerSettings Player { get { return PlayerSettingManager.Instance.Player(GameGlobals.PlayerNumber); } }

        // A new player (no save file yet), with the medals loaded as the title screen loads them.
        static void NewPlayer()
        {
            UnityHost.Reset();
            Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "medal-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Application.persistentDataPath);
            SceneUtils.LoadLocalizations();
            GameGlobals.baseMedalAwards.LoadBaseMedalData(GameGlobals.medalManager);
            PlayerSettingManager.Instance.ResetPlayerData(GameGlobals.PlayerNumber, false);
            PlayerSettingManager.Instance.Load(GameGlobals.PlayerNumber, () => { });
        }

        // The broker stamps events with the player's level timer.
        static void At(float time) { Player.CurrentTimer = time; }

        static void StartLevel(int level)
        {
            Player.CurrentLevel = level;
            Player.StartNewGame(level);
            GameGlobals.gameEvent.SendLevelStartEvent(level);
        }

        static void Kill(EntityType type, int count)
        {
            for (int i = 0; i < count; i++) GameGlobals.gameEvent.SendEnemyDestroyedEvent(new Vector3(1, 2, 0), type);
        }

        static void Complete(float time)
        {
            At(time);
            GameGlobals.gameEvent.SendLevelCompleteEvent(Player.CurrentLevel, GameGlobals.GameMode.Arcade);
        }

        static bool Owned(int level, int medal) { return Player.IsMedalAchieved(level, medal); }

        [Fact]
        public void PlayingALevelWinsItsMedalsAndAdvancesAchievements()
        {
            NewPlayer();
            PlayGamesPlatform.Activate().Authenticate(null, false);

            StartLevel(1);
            Kill(EntityType.Aliennoid, 4);
            Complete(30f);

            // Alien Ace (4 Aliennoid kills) and Speed Star (within 35 s) are new on level 1 only.
            Assert.Equal(new[] { true, true, false, false, false }, Player.GetNewMedalsAchieved());
            Assert.False(Owned(2, 1));
            Assert.Equal(100.0, PlayGamesPlatform.GetAchievementProgress("ACHIEVEMENT_ID_MEDAL_WINNER"));
            Assert.Equal(40.0, PlayGamesPlatform.GetAchievementProgress("ACHIEVEMENT_ID_ALL_MEDALS_1A"));
            Assert.Equal(100.0, PlayGamesPlatform.GetAchievementProgress("ACHIEVEMENT_ID_ARCADE_PLAYER"));
        }

        [Fact]
        public void MedalWonByANewPlayerSurvivesSaveAndLoad()
        {
            NewPlayer();
            StartLevel(1);
            Kill(EntityType.Aliennoid, 4);
            PlayerSettingManager.Instance.Save(GameGlobals.PlayerNumber);

            // As at a fresh start: empty medal storage and default settings, then the save is read.
            GameGlobals.medalManager.medalsRecord.SetStorage(MedalsRecord.CreateStorage());
            PlayerSettingManager.Instance.ResetPlayerData(GameGlobals.PlayerNumber, false);
            Assert.False(Owned(1, 1));
            PlayerSettingManager.Instance.Load(GameGlobals.PlayerNumber, () => { });

            Assert.True(Owned(1, 1));
            Assert.False(Owned(1, 2));
        }

        [Fact]
        public void KillsCountWithinOneAttemptAtTheMedalsOwnLevel()
        {
            NewPlayer();
            StartLevel(2);
            Kill(EntityType.Aliennoid, 4);
            Assert.True(Owned(2, 1));
            Assert.False(Owned(1, 1));

            StartLevel(1);
            Kill(EntityType.Aliennoid, 3);
            StartLevel(1);
            Kill(EntityType.Aliennoid, 3);
            Assert.False(Owned(1, 1));
            Kill(EntityType.Aliennoid, 1);
            Assert.True(Owned(1, 1));
        }

        [Fact]
        public void ExactCountsAreJudgedAtLevelCompleteAtLeastCountsWhenReached()
        {
            NewPlayer();
            // Level 3: Cannon Fodder wants exactly 2 ground cannons, Wipeout 10 or more Horde.
            StartLevel(3);
            Kill(EntityType.GroundCannon, 2);
            Kill(EntityType.Horde, 9);
            Assert.False(Owned(3, 3));
            Assert.False(Owned(3, 4));
            Kill(EntityType.Horde, 2);
            Kill(EntityType.GroundCannon, 1);
            Assert.True(Owned(3, 4));
            Complete(300f);
            Assert.False(Owned(3, 3));

            StartLevel(3);
            Kill(EntityType.GroundCannon, 2);
            Kill(EntityType.Hunter, 1);
            Complete(300f);
            Assert.True(Owned(3, 3));

            // Level 1 Jackpot: a level score of 5000 or more, reached by a jump past it.
            StartLevel(1);
            GameGlobals.gameEvent.SendPlayerScoredEvent(GameGlobals.GameMode.Arcade, 4999, 0);
            Assert.False(Owned(1, 4));
            GameGlobals.gameEvent.SendPlayerScoredEvent(GameGlobals.GameMode.Arcade, 5600, 0);
            Assert.True(Owned(1, 4));
        }

        [Fact]
        public void ContactOfTheNamedTypeRulesOutAvoider()
        {
            NewPlayer();
            // Level 6 Avoider: the level completes with no Horde contact.
            StartLevel(6);
            GameGlobals.gameEvent.SendPlayerContactEvent(EntityType.Horde);
            Complete(300f);
            Assert.False(Owned(6, 5));

            StartLevel(6);
            GameGlobals.gameEvent.SendPlayerContactEvent(EntityType.EnemyFire);
            Complete(300f);
            Assert.True(Owned(6, 5));
        }

        [Fact]
        public void TimeLimitsHoldAtTheirBounds()
        {
            NewPlayer();
            // Level 1 Speed Star: complete within 35 s.
            StartLevel(1);
            Complete(35.5f);
            Assert.False(Owned(1, 2));
            StartLevel(1);
            Complete(35f);
            Assert.True(Owned(1, 2));

            // Level 2 Takedown: the boss battle lasts 60 s at most.
            StartLevel(2);
            At(100f); GameGlobals.gameEvent.SendBossBattleEvent(BossBattleEvent.Phase.Started);
            At(160.5f); GameGlobals.gameEvent.SendBossBattleEvent(BossBattleEvent.Phase.Ended);
            Assert.False(Owned(2, 4));
            StartLevel(2);
            At(100f); GameGlobals.gameEvent.SendBossBattleEvent(BossBattleEvent.Phase.Started);
            At(160f); GameGlobals.gameEvent.SendBossBattleEvent(BossBattleEvent.Phase.Ended);
            Assert.True(Owned(2, 4));

            // Level 4 Surge Dancer: still playing 30 s into a surge.
            StartLevel(4);
            At(10f); GameGlobals.gameEvent.SendSurgeEvent(SurgeEvent.Phase.Started);
            At(39.5f); GameGlobals.gameEvent.SendSurvivalTimeEvent(4, GameGlobals.GameMode.Arcade);
            GameGlobals.gameEvent.SendSurgeEvent(SurgeEvent.Phase.Ended);
            At(45f); GameGlobals.gameEvent.SendSurvivalTimeEvent(4, GameGlobals.GameMode.Arcade);
            Assert.False(Owned(4, 5));
            StartLevel(4);
            At(10f); GameGlobals.gameEvent.SendSurgeEvent(SurgeEvent.Phase.Started);
            At(40f); GameGlobals.gameEvent.SendSurvivalTimeEvent(4, GameGlobals.GameMode.Arcade);
            Assert.True(Owned(4, 5));
        }
    }
}
