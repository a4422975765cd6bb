/*
 * Turns a player's saved mission and medal records into completion percentages.
 * GetTotalCompletionPercent averages the Normal, Hard and Retrogamer mission percentages, then
 * averages that result with the medal percentage. Each percentage divides a total counted from the
 * player's settings, fetched through PlayerSettingManager, by a maximum built from GameGlobals
 * constants. LevelMissionData holds one mission's unlock state, completion state and best score
 * and time, and replaces a best value only when the new one is strictly greater.
 * LevelMissionDataSet groups such records into arcade, boss run and horde arrays.
 */
using UnityEngine;
using HSGlobals;

namespace HyperSentinel
{
    public static class PlayerCompletionStatus
    {
        // get the total number of skill levels (e.g. normal, hard, retro)
        private static int SkillLevelCount()
        {
            // if new skill stuff gets added to the model update this method to match
            return (System.Enum.GetValues(typeof(HSGlobals.GameGlobals.SkillLevel)).GetLength(0) - 1) ;
        }

        // get the total number of game modes (e.g. arcade, horde etc)
        private static int GameModeCount()
        {
            // if new game modes get added to the model update this method to match
            return System.Enum.GetValues(typeof(HSGlobals.GameGlobals.GameMode)).GetLength(0);
        }

        public static int GetTotalCompletionPercent(int playerNumber)
            {
                //missions totals
                int normalPercent = GetSkillLevelCompletionPercent(playerNumber, HSGlobals.GameGlobals.SkillLevel.Normal);
                int hardPercent = GetSkillLevelCompletionPercent(playerNumber, HSGlobals.GameGlobals.SkillLevel.Hard);
                int retroPercent = GetSkillLevelCompletionPercent(playerNumber, HSGlobals.GameGlobals.SkillLevel.Retrogamer);
                
                //medals total
                int medalPercent = GetMedalCompletionPercent(playerNumber);

                //perform missions aggregate calulation
                int missionsPercent = (int)((normalPercent + hardPercent + retroPercent) / 3f);
                
                //perform overall aggregate calculation
                float theTotalCompletionPercent = ((missionsPercent + medalPercent) / 2f);

                // Each average truncates toward zero. For example, missions at 50, 25 and 0 give
                // 75 / 3 = 25, and with medals at 40 the total is (25 + 40) / 2 = 32.5, returned
                // as 32.
                return (int)theTotalCompletionPercent;
            }
        
        public static int GetSkillLevelCompletionPercent(int playerNumber, HSGlobals.GameGlobals.SkillLevel skill)
        {
            // QA skill levels carry no completion share, so they score 0 without reading any
            // records.
            if (skill == HSGlobals.GameGlobals.SkillLevel.QALevels || skill == HSGlobals.GameGlobals.SkillLevel.QALevelPlusInvincible)
            { 
                return 0; 
            }
            
            // The maximum counts one mission per GameMode value per level, while the counted total
            // checks each level's arcade, boss run and horde records.
            float theMaximumPossible = GameModeCount() * HSGlobals.GameGlobals.LevelNumber_Maximum; // (num game modes) * (num missions total)
            float theLevelTotal = GetMissionCompletionAmount(playerNumber, skill);

            // Dividing as floats avoids integer division before scaling. For example, 7 completed
            // out of a maximum of 30 gives 23.33, which truncates to 23.
            return (int)(theLevelTotal / theMaximumPossible * 100f);
        }

        public static int GetMedalCompletionPercent(int playerNumber)
        {
            // Every level offers Medals_Maximum medals, so the maximum is medals per level times
            // the number of levels.
            float theMaximumPossible = HSGlobals.GameGlobals.Medals_Maximum * HSGlobals.GameGlobals.LevelNumber_Maximum; // (num medals per level) * (num levels total)
            float theLevelTotal = GetMedalCompletionAmount(playerNumber);

            return (int)(theLevelTotal / theMaximumPossible * 100f);
        }

        private static int GetMedalCompletionAmount(int playerNumber)
        {
            PlayerSettings playerSettings = PlayerSettingManager.Instance.Player(playerNumber);
            int totalMedals = 0;
            for (int i = 0; i < HSGlobals.GameGlobals.LevelNumber_Maximum; i++)
            {
                for (int j = 0; j < HSGlobals.GameGlobals.Medals_Maximum; j++) // medals per level
                {
                    // Level and medal numbers are passed 1-based, while the loops count from 0.
                    if (playerSettings.IsMedalAchieved(i + 1, j + 1))
                    {
                        totalMedals++;
                    }
                }
            }
            return totalMedals;
        }

        private static int GetMissionCompletionAmount(int playerNumber, HSGlobals.GameGlobals.SkillLevel skill)
        {
            int completedMissions = 0;
            PlayerSettings playerSettings = PlayerSettingManager.Instance.Player(playerNumber);
            for (int levelNumber = 0; levelNumber < HSGlobals.GameGlobals.LevelNumber_Maximum; levelNumber++)
            {
                // Mission arrays are indexed from 0 by level, so each array needs at least
                // LevelNumber_Maximum entries. Each completed mode adds one to the count.
                if (playerSettings.MissionRecords.ArcadeMissionData(skill)[levelNumber].IsCompleted) { completedMissions++; }
                if (playerSettings.MissionRecords.BossRunMissionData(skill)[levelNumber].IsCompleted) { completedMissions++; }
                if (playerSettings.MissionRecords.HordeMissionData(skill)[levelNumber].IsCompleted) { completedMissions++; }
            }
            return completedMissions;
        }
    }

    [System.Serializable]
    public class LevelMissionData
    {
        /// <summary>
        /// A new record starts locked and uncompleted with zero best values. BestLevelScore is not
        /// set here and stays at its default of zero.
        /// </summary>
        public LevelMissionData()
        {
            IsUnlocked = false;
            IsCompleted = false;
            BestTotalScore = 0;
            BestTime = 0;
        }
        public bool IsUnlocked { get; set; }
        public bool IsCompleted { get; set; }
        public int BestTotalScore { get; set; }
        public int BestLevelScore { get; set; }
        public int BestTime { get; set; }

        /// <summary>
        /// BestLevelScore keeps the larger of the old and new values on every call, but
        /// BestTotalScore changes only on a strictly higher total. The return value reports only
        /// the total: a total of 500 against a best of 500, with a level score of 300 against 200,
        /// stores 300 and returns false.
        /// </summary>
        public bool RefreshBestScores(int totalScore, int singleLevelScore)
        {
            BestLevelScore = Mathf.Max(BestLevelScore, singleLevelScore);

            if (IsNewBestTotalScore(totalScore))
            {
                BestTotalScore = totalScore;
                return true;
            }

            return false;
        }

        public bool IsNewBestTotalScore(int totalScore)
        {
            return (totalScore > BestTotalScore);
        }

        /// <summary>
        /// A higher time counts as better here. A time of 90 against a best of 60 is stored and
        /// returns true, while an equal time returns false.
        /// </summary>
        public bool RefreshBestTime(int levelTime)
        {
            if (IsNewBestTime(levelTime))
            {
                BestTime = levelTime;
                return true;
            }

            return false;
        }
        /// <summary>
        /// This takes a float, so the int passed by RefreshBestTime is widened before it is
        /// compared with BestTime.
        /// </summary>
        public bool IsNewBestTime(float levelTime)
        {
           return (levelTime > BestTime);
        }
    }

    [System.Serializable]
    public class LevelMissionDataSet
    {
        /// <summary>
        /// These are three parallel arrays of mission records, one per mode.
        /// </summary>
        public LevelMissionData[] ArcadeMissionData;
        public LevelMissionData[] BossRunMissionData;
        public LevelMissionData[] HordeMissionData;
    }
}
