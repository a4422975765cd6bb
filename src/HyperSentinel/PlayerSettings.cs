/*
 * Holds one player's saved progress and options together with the state of the run in progress
 * (score, energy, timer, multiplier, level aggregates), and routes game events to the
 * PlayerMissions records. A run begins with StartNewGame, moves on with StartNextLevel or repeats
 * with RetryLevel. Each of these resets the per-level state and snapshots the level's medal
 * ownership, so that GetNewMedalsAchieved can later report what the level earned. Completion,
 * hi-scores and best times are routed by GameMode to the arcade, boss-run or horde array for the
 * current SkillLevel. Level navigation works on the 1-based CurrentLevel, checks unlock flags, and
 * switches to restricted cycles when the GameGlobals demo or first-three-level flags are set.
 */
using UnityEngine;
using HSGlobals;
using System;

namespace HyperSentinel
{
	[Serializable]
    public class PlayerSettings
    {
        public bool GameCompleted = false;
        public bool HelpShown = false;
        public long GlobalRanking = 0;

        /// <summary>
        /// Best overall run total. RefreshHiScore raises it only when CurrentScore is strictly
        /// greater, as tested by IsNewOverallHiScore.
        /// </summary>
        public int HiScore = 0;        
		
		#region members		
        
		//identifier for save/load - should never change after init
		public string PlayerId = Guid.NewGuid().ToString();
        /// <summary>
        /// 1-based level number. Every mission lookup subtracts 1 to get the array index, so the
        /// value must stay within 1..NUMBER_OF_ARCADE_LEVELS (12).
        /// </summary>
        public int CurrentLevel = 1; 
		
        public GameGlobals.GameMode GameMode = GameGlobals.GameMode.Arcade;
        /// <summary>
        /// The mode that ResetToLastGameMode returns to. SetGameMode overwrites it along with
        /// GameMode, while StartNewMixerGame stores the current mode here before switching to
        /// Horde.
        /// </summary>
        public GameGlobals.GameMode LastGameMode = GameGlobals.GameMode.Arcade;

        /// <summary>
        /// Backing field for MixerOn. StartNewMixerGame sets it; StartNewGame and the constructor
        /// clear it.
        /// </summary>
        public bool MixerModeOn = false;

        public bool WasGameJustCompleted = false;
        public bool WasDemoGameJustCompleted = false;

        /// <summary>
        /// Selects the per-skill mission set for every lookup. Both QA skill values map to the
        /// QALevels set inside PlayerMissions, and unknown values map to Normal.
        /// </summary>
        public GameGlobals.SkillLevel SkillLevel = GameGlobals.SkillLevel.Normal;

        public GameGlobals.VolumeLevel MusicVolume = GameGlobals.VolumeLevel.Normal;
        public GameGlobals.VolumeLevel SoundVolume = GameGlobals.VolumeLevel.Normal;
        public GameGlobals.GraphicsMode GraphicsMode;
        public bool DayNightCycle;

        /// <summary>
        /// A fresh record has arcade levels 1-3 unlocked for every skill, and every QA-skill
        /// mission unlocked and completed, as built by the PlayerMissions constructor.
        /// </summary>
        public PlayerMissions MissionRecords = new PlayerMissions();

        /// <summary>
        /// PlayerSettingManager hands this array to the global medal record on load, so medal
        /// ownership is stored with these settings.
        /// </summary>
        public int[] MedalsRecordArray = MedalsRecord.CreateStorage();

        /// <summary>
        /// Save replaces this with the achievement manager's current progress just before writing,
        /// and a successful load restores the manager from it.
        /// </summary>
        public AchievementRecord AchievementRecord = new AchievementRecord();
		#endregion

        #region computed members

        private Multiplier _CurrentMultiplier;
        public Multiplier CurrentMultiplier
        {
            get { return _CurrentMultiplier; }
            set { this._CurrentMultiplier = value; }
        }

        /// <summary>
        /// CurrentScore accumulates across all levels of a run. LevelStartScore holds its value
        /// from when the current level began, and their difference is CurrentLevelScore.
        /// </summary>
        public int CurrentScore                 { get; set; }
        public int CurrentEnergy                { get; set; }
        /// <summary>
        /// Kept as a float. Best-time records and the horde leaderboard receive it truncated to an
        /// int, e.g. 59.8 becomes 59.
        /// </summary>
        public float CurrentTimer                { get; set; }
        public int LevelStartScore              { get; set; }

        public LevelAggregates CurrentLevelAggregates { get; set; }

        /// <summary>
        /// Medal ownership for the current level, captured when the level starts.
        /// GetNewMedalsAchieved compares it with live ownership.
        /// </summary>
        public bool[] InitialLevelMedalStatus   { get; set; }
        public int MedalInfoCurrentLevel        { get; set; }

        /// <summary>
        /// Alias that reads and writes the same MixerModeOn field.
        /// </summary>
        public bool MixerOn
        {
            get { return this.MixerModeOn; }
            set { this.MixerModeOn = value; }
        }


        /// <summary>
        /// These auto-properties have no initializers, so the constructor builds the multiplier,
        /// the aggregates and the medal snapshot array. The array length, Medals_Maximum, matches
        /// the loop bounds in the medal methods below.
        /// </summary>
        public PlayerSettings()
        {
			MedalInfoCurrentLevel = 1;
            InitialLevelMedalStatus = new bool[GameGlobals.Medals_Maximum];			
            this.CurrentMultiplier = new Multiplier();
            this.CurrentScore = 0;
            this.CurrentEnergy = GameGlobals.Energy_Maximum;
            this.CurrentTimer = 0;
            this.LevelStartScore = 0;
            this.CurrentLevelAggregates = new LevelAggregates();            
            this.MixerModeOn = false;
            this.WasGameJustCompleted = false;
        }

        #endregion

        /// <summary>
        /// Only Arcade completion goes on to unlock boss-run, horde and further sector levels
        /// inside PlayerMissions. BossRun and Horde only set their completion flag, and any other
        /// mode changes nothing.
        /// </summary>
        public void SetCurrentLevelCompleted()
        {
            switch(GameMode)
            {
                case GameGlobals.GameMode.Arcade:
                    MissionRecords.SetArcadeMissionComplete(CurrentLevel, SkillLevel);
                    break;
                case GameGlobals.GameMode.BossRun:
                    MissionRecords.SetBossRunMissionComplete(CurrentLevel, SkillLevel);
                    break;
                case GameGlobals.GameMode.Horde:
                    MissionRecords.SetHordeMissionComplete(CurrentLevel, SkillLevel);
                    break;                    
            }
        }

        /// <summary>
        /// Setting both fields means a later ResetToLastGameMode keeps this mode instead of
        /// reverting to an older one.
        /// </summary>
        public void SetGameMode(GameGlobals.GameMode newMode)
        {
            GameMode = newMode;
            LastGameMode = newMode;
        }

        public void ResetToLastGameMode()
        {
            // Undoes StartNewMixerGame's switch to Horde by restoring the mode it saved.
            GameMode = LastGameMode;
        }

        /// <summary>
        /// Checks if a particular level is unlocked for play
        /// </summary>
        /// <returns></returns>
        public bool IsStartGameValid()
        {
            // Starts false, so a GameMode outside the three cases never allows a start.
            bool result = false;

            switch (GameMode)
            {
                case GameGlobals.GameMode.Arcade:
                    // CurrentLevel - 1 converts to the 0-based index. A CurrentLevel outside 1..12
                    // throws IndexOutOfRangeException here.
                    LevelMissionData arcadeLevel =
                        MissionRecords.ArcadeMissionData(SkillLevel)[CurrentLevel-1];
                    result = arcadeLevel.IsUnlocked;
                    break;
                case GameGlobals.GameMode.Horde:
                    LevelMissionData hordeLevel = 
                        MissionRecords.HordeMissionData(SkillLevel)[CurrentLevel-1];
                    // For Horde and BossRun, an enabled store without the matching purchase
                    // overrides an unlocked record and blocks the start.
                    result = hordeLevel.IsUnlocked;

                    //extra check for the store purchase
                    if(StoreManager.IsStoreEnabled && !StoreManager.IsSurvivalPurchased)
                    {
                        result = false;
                    }
                        
                    break;
                case GameGlobals.GameMode.BossRun:
                    LevelMissionData bossrunLevel =
                        MissionRecords.BossRunMissionData(SkillLevel)[CurrentLevel-1];
                    result = bossrunLevel.IsUnlocked;
                    
                    //extra check for the store purchase
                    if (StoreManager.IsStoreEnabled && !StoreManager.IsBossRunPurchased)
                    {
                        result = false;
                    }

                    break;
                    
            }
            
            return result;            
        }

		/// <summary>
		/// Starts the new game from during a game from pause menu.  Set starting level to levelNumber            
		/// </summary>
		/// <param name="levelNumber">level number that was passed from the GameOverScreen.GameContinue method (because the player may still restart again)</param>
        public void StartNewGame(int levelNumber)
        {

            //sets to 0
            this.MixerModeOn = false;
            // Sets the starting level to levelNumber.
            this.CurrentLevel = levelNumber;
            this.WasGameJustCompleted = false;
            
			// A new game counts from zero, so both LevelStartScore and CurrentScore reset.
			// GameMode and SkillLevel are left unchanged.
			this.LevelStartScore = 0;
            this.CurrentMultiplier.Reset();
            this.CurrentScore = 0;
            this.CurrentEnergy = GameGlobals.Energy_Maximum;
            this.CurrentTimer = 0;
            this.CurrentLevelAggregates.Reset();
            // Must come after CurrentLevel is assigned so the medal snapshot belongs to the level
            // about to be played.
            SetLevelInitialMedalState();
        }


        public void StartNewMixerGame(int levelNumber)
        {            
            // Saves the current mode so ResetToLastGameMode can leave mixer play. Unlike
            // StartNewGame, this does not touch score, energy or level.
            this.LastGameMode = this.GameMode;
            this.GameMode = GameGlobals.GameMode.Horde;            

            this.MixerModeOn = true;
        }


        /// <summary>
        /// Starts over from the beginning of a level
        /// </summary>
        public void RetryLevel()
        {
            CurrentMultiplier.Reset();
            // Rewinds the score to its value when the level began, dropping points from the failed
            // attempt. For example, a level started at 5000 and failed at 6200 goes back to 5000.
            CurrentScore = LevelStartScore;
            CurrentEnergy = GameGlobals.Energy_Maximum;
            CurrentTimer = 0;
            CurrentLevelAggregates.Reset();

            SetLevelInitialMedalState();
        }

        

        /// <summary>
        /// Sets the next level for play.  Cycles back to Level 1 if the player beats the entire game.
        /// </summary>
        public void StartNextLevel()
        {
            // Must run before the level changes: the score reached so far becomes the base from
            // which CurrentLevelScore is measured on the next level.
            this.LevelStartScore = this.CurrentScore;
            this.CurrentMultiplier.Reset();         
			// In restricted mode FindNextLevel already writes CurrentLevel itself; this assignment
			// stores the same value.
			CurrentLevel = FindNextLevel();
            CurrentEnergy = GameGlobals.Energy_Maximum;
            CurrentTimer = 0;
            CurrentLevelAggregates.Reset();

            // Taken after CurrentLevel moves, so the snapshot belongs to the new level.
            SetLevelInitialMedalState();
        }

        /// <summary>
        /// Gets the next available unlocked level
        /// </summary>
        /// <returns></returns>
        public int FindNextLevel()
        {

            // Restricted mode cycles 1→2→3→1 and writes CurrentLevel directly. For example, level
            // 3 gives ((3-1+1)%3)+1 = 1.
            if (GameGlobals.AllowOnlyFirst3Level)
            {
                //code to cycle between 3 level sectors
                CurrentLevel = ((CurrentLevel - 1 + 1) % 3) + 1; //cycle from 1 to 3

                return CurrentLevel;
            }


            
            //Special Case: the player beats the last level - cycle back to level 1
            if (CurrentLevel == PlayerMissions.NUMBER_OF_ARCADE_LEVELS)
            {
                // Level 12 wraps to 1 without checking unlock flags. Handling it here also keeps
                // IsNextLevelUnlocked from reading past the 12-entry array.
                return 1;
            }
            
            
            // Returned when the next level is unlocked, and also when the scan below finds no
            // level that is unlocked but not completed.
            int levelNum = CurrentLevel + 1;

            
            //ignore unlock state if current level is played for the first time
            if (IsNextLevelUnlocked == true) return levelNum;
            
            //look for the first unlocked and unplayed level
            LevelMissionData[] missionData = GetLevelMissionData();

            // Scans from level 1 upward, so the earliest unlocked, unfinished level wins. For
            // example, at level 6 with level 7 locked, levels 1-6 unlocked and only 5 not
            // completed, the result is 5.
            for(int i=0; i<PlayerMissions.NUMBER_OF_ARCADE_LEVELS; i++)
            {
                if (missionData[i].IsUnlocked == true  &&  missionData[i].IsCompleted == false)
                {
                    return i+1;//convert to level numbers
                }
            }

            return levelNum;//Allow it to goto the next level since the player's current one has been completed

        }

        /// <summary>
        /// Is the next chronological level unlocked?
        /// </summary>
        public bool IsNextLevelUnlocked
        {

            get
            {
                // Reads index CurrentLevel, i.e. level CurrentLevel + 1, so CurrentLevel must be
                // below 12. FindNextLevel handles level 12 before reaching this.
                int nextLevelNumber = CurrentLevel + 1;
                LevelMissionData[] missionData = GetLevelMissionData();
                return missionData[nextLevelNumber - 1].IsUnlocked;
            }


        }

        private LevelMissionData[] GetLevelMissionData()
        {

            // Any mode other than the three listed gets this empty array.
            LevelMissionData[] retVal = new LevelMissionData[0];

            switch(GameMode)
            {
                case GameGlobals.GameMode.Arcade:
                    retVal = MissionRecords.ArcadeMissionData(SkillLevel);
                    break;
                case GameGlobals.GameMode.BossRun:
                    retVal = MissionRecords.BossRunMissionData(SkillLevel);
                    break;
                case GameGlobals.GameMode.Horde:
                    retVal = MissionRecords.HordeMissionData(SkillLevel);
                    break;

            }

            return retVal;

        }


        /// <summary>
        /// Sets level number to a lower number
        /// </summary>
        public void DecrementLevel()
        {

            if (GameGlobals.Demo_Game)
            {
                //5 and 2 are the only valid playable levels
                if (CurrentLevel == 5)
                {
                    CurrentLevel = 2;
                }
                else
                {
                    CurrentLevel--;
                }

                if (CurrentLevel < 1) CurrentLevel = 5;
            }

            
            //code to cycle between 3 level sectors
            if (GameGlobals.AllowOnlyFirst3Level)
            {
                // Restricted mode steps down through 1→3→2→1. For example, level 1 gives
                // ((1-1+2)%3)+1 = 3.
                CurrentLevel = ((CurrentLevel - 1 + 2) % 3) + 1; //cycle from 1 to 3

                return;
            }
            


            // Going below level 1 wraps to the highest unlocked arcade level for the current
            // skill, whatever the GameMode. For example, with levels 1-6 unlocked the result is 6.
            int nextLevel = CurrentLevel - 1;
            if (nextLevel < 1)
            {
                //auto-decrement to the last unlocked level
                for (int i = PlayerMissions.NUMBER_OF_ARCADE_LEVELS; i > 0; i--)
                {
                    if (MissionRecords.ArcadeMissionData(SkillLevel)[i - 1].IsUnlocked == true)
                    {
                        nextLevel = i;
                        break;
                    }
                }

            }

            
            CurrentLevel = nextLevel;


        }

        /// <summary>
        /// Sets level number to a higher number
        /// </summary>
        public void IncrementLevel()
        {

            //code to cycle between 3 level sectors
            if (GameGlobals.AllowOnlyFirst3Level)
            {
                // Restricted mode cycles 1→2→3→1 and returns before any demo or unlock handling.
                CurrentLevel = ((CurrentLevel - 1 + 1) % 3) + 1; //cycle from 1 to 3

                return;
            }


            if (GameGlobals.Demo_Game)
            {
                //5 and 2 are the only valid playable levels
                if (CurrentLevel == 2)
                {
                    CurrentLevel = 5;
                }
                else
                {
                    CurrentLevel++;
                }

                if (CurrentLevel > 5) CurrentLevel = 1;
            }


            // After level 12 this wraps to 1. The candidate is kept only if its arcade record is
            // unlocked; otherwise the result falls back to 1. For example, at level 3 with level 4
            // locked the result is 1.
            int nextLevel = CurrentLevel + 1;

            //cycle around
            if (nextLevel > PlayerMissions.NUMBER_OF_ARCADE_LEVELS) 
            {
                nextLevel = 1;
            }

            int nextUnlockedLevel = nextLevel;

            //use the next level only if it is unlocked
            if (MissionRecords.ArcadeMissionData(SkillLevel)[nextLevel - 1].IsUnlocked == true)
            {
                nextUnlockedLevel = nextLevel;
            }
            else
            {
                //fall back to level 1
                nextUnlockedLevel = 1;

            }

            CurrentLevel = nextUnlockedLevel;

        }




        public int CurrentSector
        {

            get 
            { 
                // Three levels per sector, so the sector is ceil(level/3); for example, level 7
                // gives 3. Level 12 is then raised from 4 to 5, so it alone reports sector 5.
                int value = Mathf.CeilToInt((float)CurrentLevel / 3);

                if (CurrentLevel == PlayerMissions.NUMBER_OF_ARCADE_LEVELS)
                {
                    value++;
                }


                return value;
                
            }


        }

        public int CurrentLevelScore
        {
            get            
            { 
                return CurrentScore - LevelStartScore; 
            }

        }

        /// <summary>
        /// Reference to Global Hi-Scores.  
        /// Check if current score is higher than the stored hi score and updates if it is.
        /// </summary>
        /// <returns>
        /// TRUE        Hi score was updated
        /// FALSE       Hi Score was not updated
        /// </returns>
        public bool RefreshHiScore()
        {

            // Per-level records receive both the run total and this level's share. For example, a
            // total of 12000 with 9000 at level start passes a levelScore of 3000.
            int levelScore = CurrentLevelScore;

            Debug.Log(string.Format("Total Score:{0}, Level Score:{1}", CurrentScore, levelScore));

            switch (GameMode)
            {
                
                case GameGlobals.GameMode.Arcade:                    
                    MissionRecords.UpdateArcadeMissionHiScore(CurrentLevel, SkillLevel, CurrentScore, levelScore);
                    break;
                case GameGlobals.GameMode.BossRun:
                    MissionRecords.UpdateBossRunMissionHiScore(CurrentLevel, SkillLevel, CurrentScore, levelScore);
                    break;
                case GameGlobals.GameMode.Horde:
                    MissionRecords.UpdateHordeMissionHiScore(CurrentLevel, SkillLevel, CurrentScore, levelScore);
                    break;
                
            }

            //only update leaderboards for arcade and boss run
            if (GameMode != GameGlobals.GameMode.Horde)
            {
                // The per-level leaderboard gets the level score and the global leaderboard gets
                // the run total. Horde is left out here because RefreshBestTime posts its time
                // instead.
                PlatformLeaderBoard leaderboardManager = new PlatformLeaderBoard();
                leaderboardManager.UpdateHighScorePerLevel(GameMode, SkillLevel, CurrentLevel, levelScore);
                leaderboardManager.UpdateHighScoreGlobal(CurrentScore);
            }

            // Checked after the per-mode records are updated. HiScore only ever rises, and the
            // event is sent only on a strict improvement.
            if (IsNewOverallHiScore)
            {
                GameGlobals.gameEvent.SendHighScoreEvent(CurrentScore);
                this.HiScore = CurrentScore;
                return true;
            }

            return false;
        }

        public void RefreshBestTime()
        {

            // Every mode records a best time. Only Horde also sends the best-time event and posts
            // the time to the per-level leaderboard through its score parameter.
            switch (GameMode)
            {

                case GameGlobals.GameMode.Arcade:
                    MissionRecords.UpdateArcadeMissionBestTime(CurrentLevel, SkillLevel, (int)CurrentTimer);
                    break;
                case GameGlobals.GameMode.BossRun:
                    MissionRecords.UpdateBossRunMissionBestTime(CurrentLevel, SkillLevel, (int)CurrentTimer);
                    break;
                case GameGlobals.GameMode.Horde:
                    MissionRecords.UpdateHordeMissionBestTime(CurrentLevel, SkillLevel, (int)CurrentTimer);

                    GameGlobals.gameEvent.SendBestTimeEvent((int)CurrentTimer);

                    break;

            }


            if (GameMode == GameGlobals.GameMode.Horde)
            {
                PlatformLeaderBoard leaderboardManager = new PlatformLeaderBoard();
                leaderboardManager.UpdateHighScorePerLevel(GameMode, SkillLevel, CurrentLevel, (int)CurrentTimer);
            }
            
        }

        public int GetHiScore(GameGlobals.SkillLevel skill)
        {
            // Adds BestTotalScore across all 12 arcade levels for the given skill; boss-run and
            // horde records are not counted.
            int hiscore = 0;
            for (int i = 0; i < PlayerMissions.NUMBER_OF_ARCADE_LEVELS; i++)
            {
                hiscore += MissionRecords.ArcadeMissionData(skill)[i].BestTotalScore;
            }

            return hiscore;
        }

        public int GetHiScore(GameGlobals.GameMode gameMode, int levelNumber, GameGlobals.SkillLevel skill)
        {
            // levelNumber is 1-based. A mode outside the three cases returns 0.
            int index = levelNumber - 1;

            int hiscore = 0;

            switch (gameMode)
            {

                case GameGlobals.GameMode.Arcade:
                    hiscore = MissionRecords.ArcadeMissionData(skill)[index].BestTotalScore;
                    break;
                case GameGlobals.GameMode.BossRun:
                    hiscore = MissionRecords.BossRunMissionData(skill)[index].BestTotalScore;
                    break;
                case GameGlobals.GameMode.Horde:
                    hiscore = MissionRecords.HordeMissionData(skill)[index].BestTotalScore;
                    break;

            }


            return hiscore;

        }

        public bool IsNewOverallHiScore
        {
            // Strictly greater, so equalling the stored hi score does not count as a new one.
            get { return this.CurrentScore > this.HiScore; }
        }

        public int GetBestSurvivalTime(GameGlobals.GameMode gameMode, int levelNumber, GameGlobals.SkillLevel skill)
        {
            // Same lookup as the per-level GetHiScore, but reads BestTime; other modes return 0.
            int index = levelNumber - 1;

            int besttime = 0;

            switch (gameMode)
            {

                case GameGlobals.GameMode.Arcade:
                    besttime = MissionRecords.ArcadeMissionData(skill)[index].BestTime;
                    break;
                case GameGlobals.GameMode.BossRun:
                    besttime = MissionRecords.BossRunMissionData(skill)[index].BestTime;
                    break;
                case GameGlobals.GameMode.Horde:
                    besttime = MissionRecords.HordeMissionData(skill)[index].BestTime;
                    break;

            }


            return besttime;
        }


        #region Medals Related

        /// <summary>
        /// IsMedalAchieved takes 1-based medal indices, so slot i of the snapshot holds medal i +
        /// 1.
        /// </summary>
        private void SetLevelInitialMedalState()
        {
            for (int i = 0; i < GameGlobals.Medals_Maximum; i++)
            {
                InitialLevelMedalStatus[i] = IsMedalAchieved(CurrentLevel, i+1);
            }
        }

        public bool[] GetNewMedalsAchieved()
        {
            // A slot is true only for a medal that was missing at level start and is owned now.
            // For example, a snapshot of {true,false} with current ownership {true,true} gives
            // {false,true}.
            bool[] retVal = new bool[GameGlobals.Medals_Maximum];

            for (int i = 0; i < GameGlobals.Medals_Maximum; i++)
            {
                //was it unowned initially AND is it owned now?
                if (InitialLevelMedalStatus[i] == false && IsMedalAchieved(CurrentLevel, i + 1))
                {
                    retVal[i] = true;
                }
                else
                {
                    retVal[i] = false;
                }
            }

            return retVal;
        }

        public bool IsMedalAchieved(int levelNumber, int medalIndex)
        {
            // Ownership comes from the global medal manager's record, which is given
            // MedalsRecordArray when the settings are loaded.
            return GameGlobals.medalManager.medalsRecord.MedalOwnedByIndex(levelNumber, medalIndex);
        }

        /// <summary>
        /// Returns info for Medal
        /// </summary>
        /// <param name="levelNumber">1 based index for level number</param>
        /// <param name="medalIndex">1 based index for medal number</param>
        /// <returns></returns>
        public MedalInfo GetMedalInfo(int levelNumber, int medalIndex)
        {
            return GameGlobals.medalManager.GetMedalInfo(levelNumber, medalIndex);
        }

        #endregion

        /// <summary>
        /// Calculates the bonuses awarded for the current level (level, formation, time and skill)
        /// </summary>
        /// <returns></returns>
        public LevelBonuses CalculateLevelBonuses()
        {

            // Four parts are set independently: Level from CurrentLevel, Formation from formations
            // destroyed, Time from CurrentTimer against a per-level allowance, and Skill from
            // dodges, red-health visits and speed boosts.
            LevelBonuses levelBonus = new LevelBonuses();
            levelBonus.Level = 0;


            switch(CurrentLevel)
            {
                case 1:
                    levelBonus.Level += 500;
                    break;
                case 2:
                    levelBonus.Level += 600;
                    break;
                case 3:
                    levelBonus.Level += 700;
                    break;
                case 4:
                    levelBonus.Level += 850;
                    break;
                case 5:
                    levelBonus.Level += 1000;
                    break;
                case 6:
                    levelBonus.Level += 1200;
                    break;
                case 7:
                    levelBonus.Level += 1500;
                    break;
                // Level 8 and every higher level get the same 2000.
                default:
                    levelBonus.Level += 2000;
                    break;
                    

            }


            switch(this.CurrentLevelAggregates.FormationsDestroyed)
            {
                case 0:
                    levelBonus.Formation = 0;
                    break;
                case 1:
                    levelBonus.Formation = 500;
                    break;
                case 2:
                    levelBonus.Formation = 700;
                    break;
                case 3:
                    levelBonus.Formation = 1000;
                    break;
                case 4:
                    levelBonus.Formation = 1500;
                    break;
                default:
                    levelBonus.Formation = 2000;
                    break;
            }

          


            //Time Bonus
            const int TIMEBONUS_MAX = 4000;
            // The time bonus in the linear band is rounded down to steps of 1000, giving 4000,
            // 3000, 2000, 1000 or 0.
            const int TIMEBONUS_INCREMENT = TIMEBONUS_MAX / 4;
                       
            float allowedTime = 0.0f;
            // Allowance per level. A level outside 1..12 leaves it at 0.
            switch(this.CurrentLevel)
            {
                case 1:
                    allowedTime = 40;
                    break;
                case 2:
                    allowedTime = 80;
                    break;
                case 3:
                    allowedTime = 125;
                    break;
                case 4:
                    allowedTime = 105;
                    break;
                case 5:
                    allowedTime = 150;
                    break;
                case 6:
                    allowedTime = 170;
                    break;
                case 7:
                    allowedTime = 160;
                    break;
                case 8:
                    allowedTime = 195;
                    break;
                case 9:
                    allowedTime = 195;
                    break;
                case 10:
                    allowedTime = 210;
                    break;
                case 11:
                    allowedTime = 250;
                    break;
                case 12:
                    allowedTime = 300;
                    break;
            }                                            

            // Beyond twice the allowance, Horde gets the maximum and every other mode gets 250.
            if (CurrentTimer > (allowedTime*2.0f))
            {
                if (GameMode == GameGlobals.GameMode.Horde)
                {
                    levelBonus.Time = TIMEBONUS_MAX;
                }
                else
                {
                    levelBonus.Time = 250;                  
                }                                
            }
            else if (CurrentTimer < allowedTime)
            {
                levelBonus.Time = TIMEBONUS_MAX;
            }
            else
            {
                // Between the allowance and twice it, the bonus falls linearly from 4000 toward 0.
                // For level 1 (allowance 40), a time of 50 gives (1 - 10/40)*4000 = 3000; a time
                // of 75 gives 500, which rounds down to 0 and is then raised to 250 below.
                int timediff = (int)(((1.0f - (CurrentTimer - allowedTime) / allowedTime) * ((float)TIMEBONUS_MAX)));
            
                levelBonus.Time = timediff - (timediff % TIMEBONUS_INCREMENT);
            }

            //Don't allow a zero time bonus - awardLevel method uses this as a flag to automatically switch to medal reward mode only
            //You've either reached below the min time or above the max and no bonus points but you still get awarded for medals
            if (levelBonus.Time == 0)
                levelBonus.Time = 250;//1 second for point ticker effect - a bonus of 0 causes no ticker animation

            // Skill is the sum of three awards. For example, 4 dodges (750), never in red health
            // (1200) and 6 speed boosts (750) give 2700.
            levelBonus.Skill = 0;

            switch (this.CurrentLevelAggregates.EnemiesDodged)
            {


                case 0:
                    break;
                case 1:
                case 2:
                    levelBonus.Skill += 200;

                    break;
                case 3:
                case 4:
                case 5:
                    levelBonus.Skill += 750;
                    break;
                case 6:
                case 7:
                case 8:
                case 9:
                case 10:
                    levelBonus.Skill += 1200;
                    break;
                default:
                    levelBonus.Skill += 1500;
                    break;
            }



            // Fewer visits to red health earn more: 1200 for none, 200 for one, 50 for two, and
            // nothing for three or more.
            switch (this.CurrentLevelAggregates.NoOfTimesInRedHealth)
            {


                case 0:
                    levelBonus.Skill += 1200;

                    break;
                case 1:
                    levelBonus.Skill += 200;
                    break;
                case 2:
                    levelBonus.Skill += 50;
                    break;
                default:

                    break;
            }





            // Tiers are tested from the top, so only the highest matching award applies. For
            // example, 12 boosts give 1250, not 1250+750+250.
            if (this.CurrentLevelAggregates.SpeedBoosts >= 10)
            {
                levelBonus.Skill += 1250;
            }
            else if (this.CurrentLevelAggregates.SpeedBoosts >= 5)
            {
                levelBonus.Skill += 750;
            }
            else if (this.CurrentLevelAggregates.SpeedBoosts >= 2)
            {
                levelBonus.Skill += 250;
            }


            return levelBonus;


        }
    }
}
