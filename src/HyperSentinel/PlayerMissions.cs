using HSGlobals;
using System;

namespace HyperSentinel
{
    /// <summary>
    /// A data structure that stores a player's records for each mission
    /// </summary>
    [Serializable]
    public class PlayerMissions
    {
        /// <summary>
        /// Arcade and survival level counts are kept separate, but the unlock code indexes boss run
        /// and horde arrays with arcade indices, so the two must stay equal.
        /// </summary>
        public const int NUMBER_OF_ARCADE_LEVELS = 12;
        public const int NUMBER_OF_SURVIVAL_LEVELS = 12;

        /// <summary>
        /// One entry per skill level, indexed by the integer value of the skill enum, so enum
        /// values must run 0..count-1 without gaps.
        /// </summary>
        public LevelMissionDataSet[] PlayerMissionData;

        public PlayerMissions()
        {
            // Array length follows the enum, so adding a skill value grows the save data
            // automatically.
            Array SkillLevels = Enum.GetValues(typeof(HSGlobals.GameGlobals.SkillLevel));

            PlayerMissionData = new LevelMissionDataSet[SkillLevels.GetLength(0)];

            for (int skill = 0; skill < SkillLevels.GetLength(0); skill++)
            {
                PlayerMissionData[skill] = new LevelMissionDataSet();

                PlayerMissionData[skill].ArcadeMissionData = new LevelMissionData[NUMBER_OF_ARCADE_LEVELS];
                PlayerMissionData[skill].BossRunMissionData = new LevelMissionData[NUMBER_OF_SURVIVAL_LEVELS];
                PlayerMissionData[skill].HordeMissionData = new LevelMissionData[NUMBER_OF_SURVIVAL_LEVELS];
            }

            // Element construction runs in a separate pass after all arrays exist; each slot
            // starts with a fresh record, never null.
            for (int SkillIndex = 0; SkillIndex < SkillLevels.GetLength(0); SkillIndex++)
            {
                for (int i = 0; i < NUMBER_OF_ARCADE_LEVELS; i++)
                {
                    PlayerMissionData[SkillIndex].ArcadeMissionData[i] = new LevelMissionData();
                }
                
                for (int i = 0; i < NUMBER_OF_SURVIVAL_LEVELS; i++)
                {                   
                    PlayerMissionData[SkillIndex].BossRunMissionData[i] = new LevelMissionData();
                    PlayerMissionData[SkillIndex].HordeMissionData[i] = new LevelMissionData();
                }


                //unlock the first sector of arcade levels for each skill level
                PlayerMissionData[SkillIndex].ArcadeMissionData[0].IsUnlocked = true;
                // Levels 1 to 3 form the first sector and are open from the start on every skill
                // level.
                PlayerMissionData[SkillIndex].ArcadeMissionData[1].IsUnlocked = true;
                PlayerMissionData[SkillIndex].ArcadeMissionData[2].IsUnlocked = true;

            }

            //QA custom
            UnlockQAMissionData(NUMBER_OF_ARCADE_LEVELS, NUMBER_OF_ARCADE_LEVELS);
            
        }

        /// <summary>
        /// QA skill values share the QALevels slot; any unlisted skill falls back to Normal data
        /// rather than throwing.
        /// </summary>
        public LevelMissionData[] ArcadeMissionData(HSGlobals.GameGlobals.SkillLevel skill)
        {
            switch (skill)
            {                
                case HSGlobals.GameGlobals.SkillLevel.Normal:
                    return PlayerMissionData[(int)HSGlobals.GameGlobals.SkillLevel.Normal].ArcadeMissionData;
                case HSGlobals.GameGlobals.SkillLevel.Hard:
                    return PlayerMissionData[(int)HSGlobals.GameGlobals.SkillLevel.Hard].ArcadeMissionData;
                case HSGlobals.GameGlobals.SkillLevel.Retrogamer:
                    return PlayerMissionData[(int)HSGlobals.GameGlobals.SkillLevel.Retrogamer].ArcadeMissionData;
                case HSGlobals.GameGlobals.SkillLevel.QALevels://QA custom
                case HSGlobals.GameGlobals.SkillLevel.QALevelPlusInvincible:
                    return PlayerMissionData[(int)HSGlobals.GameGlobals.SkillLevel.QALevels].ArcadeMissionData;
                default:
                    return PlayerMissionData[(int)HSGlobals.GameGlobals.SkillLevel.Normal].ArcadeMissionData;
            }

        }

        /// <summary>
        /// Same skill mapping as ArcadeMissionData, including the shared QA slot and Normal
        /// fallback.
        /// </summary>
        public LevelMissionData[] BossRunMissionData(HSGlobals.GameGlobals.SkillLevel skill)
        {
            switch (skill)
            {
                case HSGlobals.GameGlobals.SkillLevel.Normal:
                    return PlayerMissionData[(int)HSGlobals.GameGlobals.SkillLevel.Normal].BossRunMissionData;
                case HSGlobals.GameGlobals.SkillLevel.Hard:
                    return PlayerMissionData[(int)HSGlobals.GameGlobals.SkillLevel.Hard].BossRunMissionData;
                case HSGlobals.GameGlobals.SkillLevel.Retrogamer:
                    return PlayerMissionData[(int)HSGlobals.GameGlobals.SkillLevel.Retrogamer].BossRunMissionData;
                case HSGlobals.GameGlobals.SkillLevel.QALevels://QA custom
                case HSGlobals.GameGlobals.SkillLevel.QALevelPlusInvincible:
                    return PlayerMissionData[(int)HSGlobals.GameGlobals.SkillLevel.QALevels].BossRunMissionData;
                default:
                    return PlayerMissionData[(int)HSGlobals.GameGlobals.SkillLevel.Normal].BossRunMissionData;
            }

        }

        /// <summary>
        /// Same skill mapping as ArcadeMissionData, including the shared QA slot and Normal
        /// fallback.
        /// </summary>
        public LevelMissionData[] HordeMissionData(HSGlobals.GameGlobals.SkillLevel skill)
        {
            switch(skill)
            {
                case HSGlobals.GameGlobals.SkillLevel.Normal:
                    return PlayerMissionData[(int)HSGlobals.GameGlobals.SkillLevel.Normal].HordeMissionData;
                case HSGlobals.GameGlobals.SkillLevel.Hard:
                    return PlayerMissionData[(int)HSGlobals.GameGlobals.SkillLevel.Hard].HordeMissionData;
                case HSGlobals.GameGlobals.SkillLevel.Retrogamer:
                    return PlayerMissionData[(int)HSGlobals.GameGlobals.SkillLevel.Retrogamer].HordeMissionData;
                case HSGlobals.GameGlobals.SkillLevel.QALevels://QA custom
                case HSGlobals.GameGlobals.SkillLevel.QALevelPlusInvincible:
                    return PlayerMissionData[(int)HSGlobals.GameGlobals.SkillLevel.QALevels].HordeMissionData;
                default:
                    return PlayerMissionData[(int)HSGlobals.GameGlobals.SkillLevel.Normal].HordeMissionData;
            }
        }

        /// <summary>
        /// levelNumber must be 1..12; 0 or anything above the array length throws
        /// IndexOutOfRangeException.
        /// </summary>
        public void UpdateArcadeMissionHiScore(int levelNumber, HSGlobals.GameGlobals.SkillLevel skill, int totalScore, int levelScore)
        {
            //levelNumber is level 1 based, index is 0 based
            int index = levelNumber - 1;
            ArcadeMissionData(skill)[index].RefreshBestScores(totalScore, levelScore);
        }

        public void UpdateBossRunMissionHiScore(int levelNumber, HSGlobals.GameGlobals.SkillLevel skill, int totalScore, int levelScore)
        {
            //levelNumber is level 1 based, index is 0 based
            int index = levelNumber - 1;
            BossRunMissionData(skill)[index].RefreshBestScores(totalScore, levelScore);
        }

        public void UpdateHordeMissionHiScore(int levelNumber, HSGlobals.GameGlobals.SkillLevel skill, int totalScore, int levelScore)
        {
            //levelNumber is level 1 based, index is 0 based
            int index = levelNumber - 1;
            HordeMissionData(skill)[index].RefreshBestScores(totalScore, levelScore);
        }

        /// <summary>
        /// Whether the stored time is replaced is decided by RefreshBestTime, not here.
        /// </summary>
        public void UpdateArcadeMissionBestTime(int levelNumber, HSGlobals.GameGlobals.SkillLevel skill, int time)
        {
            //levelNumber is level 1 based, index is 0 based
            int index = levelNumber - 1;
            ArcadeMissionData(skill)[index].RefreshBestTime(time);

        }

        public void UpdateBossRunMissionBestTime(int levelNumber, HSGlobals.GameGlobals.SkillLevel skill, int time)
        {
            //levelNumber is level 1 based, index is 0 based
            int index = levelNumber - 1;
            BossRunMissionData(skill)[index].RefreshBestTime(time);

        }

        public void UpdateHordeMissionBestTime(int levelNumber, HSGlobals.GameGlobals.SkillLevel skill, int time)
        {
            //levelNumber is level 1 based, index is 0 based
            int index = levelNumber - 1;
            HordeMissionData(skill)[index].RefreshBestTime(time);
        }

        /// <summary>
        /// Sets a mission to complete and unlocks new related levels
        /// </summary>
        /// <param name="levelNumber">Level number is level FINISHED, Not the unlocked level</param>
        /// <param name="skill"></param>
        public void SetArcadeMissionComplete(int levelNumber, HSGlobals.GameGlobals.SkillLevel skill)
        {
            //levelNumber is level 1 based, index is 0 based so convert it
            int index = levelNumber - 1;

            // The boss run and horde versions of the same level open as soon as the arcade level
            // is finished, whatever the sector state.
            ArcadeMissionData(skill)[index].IsCompleted = true;

            //unlock related levels for boss run and horde
            BossRunMissionData(skill)[index].IsUnlocked = true;
            HordeMissionData(skill)[index].IsUnlocked = true;

            //Sector levels - check to see if any sectors have been completed then unlock levels
            
            System.Collections.Generic.List<int> levelUnlockList = CheckSectorComplete(levelNumber, skill);

            // An empty list means the sector is not yet fully complete, so nothing else unlocks.
            if (levelUnlockList.Count > 0)
            {
                SetSectorComplete(levelUnlockList, skill);
            }
        }

        /// <summary>
        /// Check if a sector has been completed
        /// </summary>
        /// <param name="levelNumber">LEVEL FINISHED</param>
        /// <param name="skill"></param>
        /// <returns>List of LEVEL NUMBERS to UNLOCK!!</returns>
        public System.Collections.Generic.List<int> CheckSectorComplete(int levelNumber, HSGlobals.GameGlobals.SkillLevel skill)
        {
            // Levels are grouped into sectors of three; levels 10 and 11 open together after
            // sector 3, and level 12 is a sector on its own.
            System.Collections.Generic.List<int> levelsToUnlock = new System.Collections.Generic.List<int>();

            //round up to nearest multiple of 3 
            int topLevel = levelNumber;
            // Rounds up to the sector's last level, e.g. level 4 or 5 gives 6, level 10 gives 12.
            while (topLevel % 3 != 0)
            {
                topLevel++;                
            }

            // Levels 10 and 11 round up to 12, so finishing both (indices 9 and 10) opens level
            // 12; finishing 12 itself takes this path too.
            if (topLevel == 12)
            {
                //somewhere in sector 4 - are 10 and 11 completed?
                if (ArcadeMissionData(skill)[topLevel - 2].IsCompleted == true &&
                    ArcadeMissionData(skill)[topLevel - 3].IsCompleted == true)
                {
                    //flag 12 for unlocking
                    levelsToUnlock.Add(topLevel);
                }

            }
            else if (topLevel == 9)
            {
                //special case - somewhere in sector 3 AND leads to sector 4
                if (ArcadeMissionData(skill)[topLevel - 1].IsCompleted == true &&
                    ArcadeMissionData(skill)[topLevel - 2].IsCompleted == true &&
                    ArcadeMissionData(skill)[topLevel - 3].IsCompleted == true)
                {
                    //flag 10 to unlocking
                    levelsToUnlock.Add(topLevel + 1);

                    //flag 11 for unlocking
                    levelsToUnlock.Add(topLevel + 2);

                    
                }
            }
            else if (topLevel < 12)
            {
                //topLevel sector is complete
                if (ArcadeMissionData(skill)[topLevel - 1].IsCompleted == true &&
                    ArcadeMissionData(skill)[topLevel - 2].IsCompleted == true &&
                    ArcadeMissionData(skill)[topLevel - 3].IsCompleted == true)
                {
                    //flag topLevel+1 for unlocking
                    levelsToUnlock.Add(topLevel + 1);

                    //flag topLevel+2 for unlocking
                    levelsToUnlock.Add(topLevel + 2);

                    //flag topLevel+3 for unlocking
                    levelsToUnlock.Add(topLevel + 3);

                    
                }
            }

            // Returned values are 1-based level numbers, never above 12.
            return levelsToUnlock;
        }


        /// <summary>
        /// Unlock related missions if a new sector has been opened up
        /// </summary>
        /// <param name="skill">Skill level</param>
        /// <param name="levelsToComplete">List of LEVEL NUMBERS (level 1 based) </param>
        public void SetSectorComplete(System.Collections.Generic.List<int> levelsToComplete, HSGlobals.GameGlobals.SkillLevel skill)
        {
            // In the three-level mode sector unlocks are suppressed entirely, so later sectors
            // stay locked.
            if (GameGlobals.AllowOnlyFirst3Level) return;

            foreach (int LevelToUnlock in levelsToComplete)
            {
                //levelNumber is level 1 based, index is 0 based so convert it
                int arrayIndex = LevelToUnlock - 1;

                //sectors only consists of Arcade mode                
                ArcadeMissionData(skill)[arrayIndex].IsUnlocked = true;                
            }

        }

        public void SetBossRunMissionComplete(int levelNumber, HSGlobals.GameGlobals.SkillLevel skill)
        {

            // In the three-level mode survival completion is never recorded.
            if (GameGlobals.AllowOnlyFirst3Level) return;

            //levelNumber is level 1 based, index is 0 based
            int index = levelNumber - 1;

            BossRunMissionData(skill)[index].IsCompleted = true;
        }
       
        
        public void SetHordeMissionComplete(int levelNumber, HSGlobals.GameGlobals.SkillLevel skill)
        {

            if (GameGlobals.AllowOnlyFirst3Level) return;

            //levelNumber is level 1 based, index is 0 based
            int index = levelNumber - 1;

            HordeMissionData(skill)[index].IsCompleted = true;

        }

        /// <summary>
        /// Initial data starts as empty.  Temporary hack to set QA missions to complete and jump right into survival levelss
        /// </summary>
        /// <param name="unlockUpToLevel"></param>
        /// <param name="markAsCompleteUpToLevel"></param>
        void UnlockQAMissionData(int unlockUpToLevel, int markAsCompleteUpToLevel)
        {
            // Both counts index straight into the arrays, so neither may exceed the array lengths.
            for (int i = 0; i < unlockUpToLevel; i++)
            {
                PlayerMissionData[(int)HSGlobals.GameGlobals.SkillLevel.QALevels].ArcadeMissionData[i].IsUnlocked = true;
                PlayerMissionData[(int)HSGlobals.GameGlobals.SkillLevel.QALevels].BossRunMissionData[i].IsUnlocked = true;
                PlayerMissionData[(int)HSGlobals.GameGlobals.SkillLevel.QALevels].HordeMissionData[i].IsUnlocked = true;
            }

            //just for testing - in case LoadPlayerSettingsData() doesn't override it
            for (int i = 0; i < markAsCompleteUpToLevel; i++)
            {
                PlayerMissionData[(int)HSGlobals.GameGlobals.SkillLevel.QALevels].ArcadeMissionData[i].IsCompleted = true;
                PlayerMissionData[(int)HSGlobals.GameGlobals.SkillLevel.QALevels].BossRunMissionData[i].IsCompleted = true;
                PlayerMissionData[(int)HSGlobals.GameGlobals.SkillLevel.QALevels].HordeMissionData[i].IsCompleted= true;
            }
        }


    }


}
