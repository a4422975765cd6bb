/*
 * Gathers the game's shared enums, tag and path strings, constants and runtime flags, plus the
 * static managers and event broker that other code reaches through this class. Tag, layer and
 * sorting-layer names here must match the Unity project settings to be found. Static fields
 * initialize in textual order, and the manager and broker fields rely on that order. The two speed
 * helpers turn an EnemySpeeds value and a level width into a scaled figure.
 */
using UnityEngine;
using InControl;

namespace HSGlobals
{
    public static class GameGlobals
    {
        //- enums
        public enum CollisionContact
        {
            /// <summary>
            /// ContactNone is 0, so a default-initialized CollisionContact means no contact.
            /// </summary>
            ContactNone = 0,
            ContactTop = 1,
            ContactBottom = 2,
            ContactLeft = 3,
            ContactRight = 4,
            ContactCentre = 5
        }

        /// <summary>
        /// Implicit values 0, 1 and 2; CameraHelper.GetCameraAspectRatio picks one from the main
        /// camera's width-to-height ratio.
        /// </summary>
        public enum CameraAspectRatio
        {
            Aspect4_3,
            Aspect3_2,
            Aspect16_9,
        }

        /// <summary>
        /// Values are Unity layer indices: 0 is the built-in Default layer and user layers start at
        /// 8, so each number must match the project's layer list. A layer mask is 1 &lt;&lt; value,
        /// so HUD gives 32768.
        /// </summary>
        public enum GameLayers
        {
            Default = 0,
            Flight = 8,
            GroundLevel = 9,
            Obstacle = 10,
            StarField = 11,
            SentinelFire = 12,
            Sentinel = 13,
            EnemyFlight = 14,
            HUD = 15,
        }

        /// <summary>
        /// Names passed to GameObject.FindGameObjectWithTag. Unity throws when a tag is not defined
        /// in the project, so renaming a tag here needs the same change in the tag list. These
        /// fields are static but not readonly, so any code can reassign them.
        /// </summary>
        public static class GameObjectTags
        {
            public static string MainCamera = "MainCamera";
            public static string SceneLight = "SceneLight";
            public static string Destroyer = "Destroyer";
            public static string LevelObject = "LevelObject";
            public static string Platform = "Platform";
            public static string StarfieldCamera = "StarfieldCamera";
            public static string Starfield = "Starfield";
            public static string Sentinel = "Sentinel";
            public static string AttackDirector = "AttackDirector";
            public static string Game = "Game";
            public static string SoundManager = "SoundManager";
            public static string Curtains = "Curtains";
            public static string Menu = "Menu";
            public static string MenuOption = "MenuOption";
            public static string HyperSentinelTitle = "HyperSentinelTitle";
            public static string HUD = "HUD";
            public static string SentinelSmoke = "SentinelSmoke";
            public static string SentinelSmokeLeft = "SentinelSmokeLeft";
            public static string SentinelSmokeRight = "SentinelSmokeRight";
            public static string SauceroidSmoke = "SauceroidSmoke";
            /// <summary>
            /// The field name is plural but the tag value is singular, and Unity matches on the
            /// value.
            /// </summary>
            public static string SpiderDoors = "SpiderDoor";
            public static string CompletionPanel = "CompletionPanel";
            public static string Pytharg = "Pytharg";
            public static string PythargHead = "PythargHead";
            public static string PythargSegment = "PythargSegment";
            public static string PythargTail = "PythargTail";
            public static string SystemPrompt = "SystemPrompt";
            public static string GamerTag = "GamerTag";
            public static string ScoreBar = "ScoreBar";
            public static string ScoreboardBody = "ScoreboardBody";
            public static string GuideArrow = "GuideArrow";
            public static string PowerdroidAttachment = "PowerdroidAttachment";
            public static string Powerdroid = "Powerdroid";
            public static string CreditsSizedElement = "CreditsSizedElement";
            public static string MixerSidebar = "MixerSidebar";
            public static string MixerResultGauge = "MixerResultGauge";
            public static string MixerShortCode = "MixerShortCode";
        }

        public static class GameplayNodes
        {
            public static string WorldCamera = "camera";
            public static string PlayerShip = "player-ship";
            public static string PlayerFire = "player-fire";
            public static string PlayerBuddy = "player-buddy";
            public static string Carrier = "carrier";
            public static string Enemy = "enemy";
            public static string EnemyFire = "enemyfire";
            public static string Formation = "formation";
            public static string EnemyShield = "enemy-shield";
            public static string Message = "message";
            public static string LevelPlatform = "level-platform";
            public static string LevelObject = "level-object";
            public static string LevelBossDoor = "level-boss-door";
            public static string LevelDector = "level-detector";
            public static string LevelObjectTarget = "level-object-target";
            public static string PowerUp = "power-up";
            public static string MaskShadow = "shadow";
            public static string Particle = "particle";
            public static string Generic = "generic";
        }

        /// <summary>
        /// Paths are relative to a Resources folder, as Resources.Load expects; the trailing slash
        /// lets a file name be appended directly.
        /// </summary>
        public static class ResourcePaths
        {
            public static string Images = "Images/";
        }

        /// <summary>
        /// These use the same Resources-relative form. Platform has no trailing slash, while the
        /// other two end in one.
        /// </summary>
        public static class PrefabPaths
        {
            public static string Platform = "Prefabs/Scenes/Levels/Destroyer";
            public static string LevelObjects = "Prefabs/LevelObjects/";
            public static string Mixer = "Prefabs/Mixer/";
        }

        public enum HorizontalDirection
        {
            Right = 0,
            Left = 1,
        }

        public enum VerticalDirection
        {
            Up = 0,
            Down = 1,
        }

        public enum GameMode
        {
            Arcade = 0,
            Horde = 1,
            BossRun = 2,
        }

        /// <summary>
        /// Values fall as the names get faster, from Snail at 150 to Rocket at 35. Both speed
        /// helpers use the value as a numerator, so Snail yields about 4.3 times Rocket's result.
        /// </summary>
        public enum EnemySpeeds
        {
            Snail = 150,
            Crawling = 120,
            Slow = 100,
            MediumSlow = 90,
            Medium = 80,
            Fast = 70,
            Rapid = 60,
            Hyper = 55,
            Rocket = 35
        }

        public enum PowerUpTypes
        {
            None = 0,
            Energy = 1,
            Invincible = 2,
            Kickstarter = 3,
            Multiplier = 4,
            Score = 5,
            SmartBomb = 6,
        }

        public enum PowerdroidTypes
        {
            None = 0,
            Buddy = 1,
            DualBeam = 2,
            ArcStreamer = 3,
            PlasmaRifle = 4,
            AstroMace = 5,
            DualLazer = 6,
        }

        /// <summary>
        /// These names must match sorting layers defined in the project. Unity draws them in the
        /// project's order, not the order listed here.
        /// </summary>
        public static class SortingLayers
        {
            public static string Default = "Default";
            public static string Background = "Background";
            public static string Platform = "Platform";
            public static string Furniture = "Furniture";
            public static string FurnitureExplosion = "FurnitureExplosion";
            public static string EnemyShip = "EnemyShip";
            public static string PlatformDestruct = "PlatformDestruct";
            public static string Explosion = "Explosion";
            public static string EnemyGauges = "EnemyGauges";
            public static string PlayerShip = "PlayerShip";
            public static string Foreground = "Foreground";
            public static string PowerUp = "PowerUp";
            public static string HUDElement = "HUDElement";
            public static string SystemPrompt = "SystemPrompt";
        }

        public const int Energy_Maximum = 10;
        public const int Energy_SurgeRecharge = 5;

        public const int Alienoid_LevelMax = 4;

        public const int Medals_Maximum = 5;

        /// <summary>
        /// Reference width for the speed helpers; a level exactly this wide gives a width ratio of
        /// 1.
        /// </summary>
        public static readonly float LevelStandardWidth = 1200;

        /// <summary>
        /// These are mutable static switches, so a value set during one scene still holds after
        /// another scene loads.
        /// </summary>
        public static bool RunFromTouch = true;
        public static bool AllowQAMode = false;
        public static bool AllowCRTMode = true;
        public static bool AllowDemoVideo = false;

        public static bool Debug_Build = false;
        public static bool Demo_Game = false;
        public static bool AutoDestructSequence = false;

        public static bool AllowDebugLogs = true;

        public static bool ShowFrameDropIcon = false;

        public static bool AllowOnlyFirst3Level = false;

        public const int LevelNumber_Maximum = 12;
        public const int MidLevel = 5;
        public const int LowLevel = 3;
        public const int DangerLevel = 1;
        public static int PlayerNumber = 1;

        public static bool IsSystemPromptDisplayed = false;

        /// <summary>
        /// The collection initializer calls Add in the listed order, so MoveRight(BossRun) wraps to
        /// Arcade and MoveLeft(Arcade) gives BossRun.
        /// </summary>
        public static EnumNav<GameGlobals.GameMode> AvailableGameModes = new EnumNav<GameGlobals.GameMode>
        {
            GameGlobals.GameMode.Arcade,
            GameGlobals.GameMode.Horde,
            GameGlobals.GameMode.BossRun
        };

        /// <summary>
        /// Explicit numbers keep each member's value fixed even if members are reordered or
        /// inserted.
        /// </summary>
        public enum MenuType
        {
            None = 0,
            Main = 1,
            LevelSelect = 2,
            Settings = 3,
            GameOver = 4,
            Pause = 5,
            MissionSelect = 6,
            MedalInfo = 7,
            ControlsDisplay = 8,
            PauseSettings = 9,
            LeaderboardSelect = 10,
            LeaderboardDisplay = 11,
            Profile = 12,
            Mixer = 13,
            Store = 14,
        }

        /// <summary>
        /// Values are explicit and consecutive from 0 to 40, so a new option needs an unused number
        /// to avoid aliasing an existing one.
        /// </summary>
        public enum MenuOptionType
        {
            None = 0,
            Play = 1,
            Options = 2,
            Leaderboards = 3,
            DLC = 4,
            Tutorial = 5,
            Controls = 6,
            Music = 7,
            Sound = 8,
            Powerdroids = 9,
            Credits = 10,
            End = 11,
            Retry = 12,
            Quit = 13,
            Resume = 14,
            Graphics = 15,
            Kickstarter = 16,
            MissionPlay = 17,
            LevelSelect = 18,
            GameMode = 19,
            Skill = 20,
            Medals = 21,
            MedalInfoLevelSelect = 22,
            MedalInfoMedalSelect1 = 23,
            MedalInfoMedalSelect2 = 24,
            MedalInfoMedalSelect3 = 25,
            MedalInfoMedalSelect4 = 26,
            MedalInfoMedalSelect5 = 27,
            Profile = 28,
            PauseControls = 29,
            LeaderboardLevel = 30,
            LeaderboardMode = 31,
            LeaderboardSkill = 32,
            LeaderboardFriend = 33,
            LeaderboardType = 34,
            Mixer = 35,
            MixerPlay = 36,
            MixerLevel = 37,
            IAP_Survival = 38,
            IAP_Boss = 39,
            IAP_RetroGraphics = 40,
        }

        /// <summary>
        /// Implicit values run from 0 to 10: Off_0 is 0, Low is 1, Normal is 4 and High is 10.
        /// Casting to int gives the position on that scale.
        /// </summary>
        public enum VolumeLevel
        {
            Off_0,
            Low,
            Low_2,
            Low_3,
            Normal,
            Normal_5,
            Normal_6,
            High_7,
            High_8,
            High_9,
            High
        }

        public enum SkillLevel
        {
            Normal,
            Hard,
            Retrogamer,
            QALevels,
            QALevelPlusInvincible
        }



        public enum GraphicsMode
        {
            Standard,
            Vibrant,
            CRT,
            Spectrum,
            C64
        }

        /// <summary>
        /// Top is an alias of Friends, and both equal 1. A switch therefore cannot have case labels
        /// for both, and ToString on the value 1 may print either name.
        /// </summary>
        public enum LeaderboardType
        {
            Player,
            Friends,
            Top = Friends
        }


        //Store Management
        private static global::StoreManager _storeManager;
        /// <summary>
        /// The StoreManager is built on the first read rather than when GameGlobals loads, and the
        /// same object is returned on every later read.
        /// </summary>
        public static global::StoreManager storeManager
        {
            get
            {
                if (_storeManager == null)
                {
                    _storeManager = new global::StoreManager();
                }

                return _storeManager;
            }
        }

        public const string SavePassKey = "SAVE_PASS_KEY_PLACEHOLDER";

        /// <summary>
        /// This works out to speed × width × 110 / 1,440,000, because the width ratio cancels into
        /// the denominator. Medium (80) on a 1200-wide level gives 80 / 1200 × 110 ≈ 7.33, and on a
        /// 2400-wide level about 14.67, so the result grows linearly with width.
        /// </summary>
        public static float ToDurationSpeed(float currentLevelWidth, EnemySpeeds speed)
        {
            // A width of 0 is treated as 1 so the ratio never divides by zero; Medium then gives
            // about 0.0061.
            float gameSpeed = (currentLevelWidth == 0) ? 1 : currentLevelWidth;
            float gameSpeedRatio = LevelStandardWidth / gameSpeed;
            float fromSpeed = ((int)speed) / (LevelStandardWidth * gameSpeedRatio);

            return fromSpeed * 110;
        }

        /// <summary>
        /// Same formula with a factor of 90 instead of 110: Medium on a 1200-wide level gives 80 /
        /// 1200 × 90 = 6.
        /// </summary>
        public static float ToFormationSpeed(float currentLevelWidth, EnemySpeeds speed)
        {
            float gameSpeed = (currentLevelWidth == 0) ? 1 : currentLevelWidth;
            float gameSpeedRatio = LevelStandardWidth / gameSpeed;
            float fromSpeed = ((int)speed) / (LevelStandardWidth * gameSpeedRatio);

            return fromSpeed * 90;
        }

        /// <summary>
        /// These static fields initialize from top to bottom, so both managers exist before
        /// baseAchievements and the broker receive them. Moving a manager below the field that uses
        /// it would pass null.
        /// </summary>
        public static MedalManager medalManager = new MedalManager();
        public static BaseMedals baseMedalAwards = new BaseMedals();

        public static AchievementManager achievementManager = new AchievementManager();
        public static BaseAchievements baseAchievements = new BaseAchievements(achievementManager);
        public static GameEvent.EventBroker gameEvent = new GameEvent.EventBroker(new TimeHandler.GameEventTimeAdapter(), new GameEvent.IGameEventReceiver[] { medalManager, achievementManager });

        /// <summary>
        /// These default to InControl's Action1 and Action2 and are writable statics, so other code
        /// can swap them.
        /// </summary>
        public static InControl.InputControlType RemappedAction1 = InControl.InputControlType.Action1;
        public static InControl.InputControlType RemappedAction2 = InControl.InputControlType.Action2;
    }
}
