/*
 * Registers a fixed set of achievements with an AchievementManager, all inside one constructor
 * call. Each registration pairs an Achievement with an EventFilter. The Achievement is built from
 * a name, a string id and an array of string keys. The filter's lambda passes the filter and the
 * incoming event to one AchievementFilterFuncs helper, along with constants fixed here: level
 * numbers, a game mode, a time, a score or a skill level. The instance stores nothing, so all the
 * work happens at construction.
 */
#region
using System.Collections.Generic;
using UnityEngine;
using GameEvent;
using HSGlobals;
#endregion

/// <summary>
/// Holds no fields. Constructing it twice with the same manager calls AddAchievement twice for
/// every entry.
/// </summary>
public class BaseAchievements
{
    /// <summary>
    /// Entries are registered in the order written, but the id strings do not follow that order.
    /// For example, AllMedals3C uses "36" between "23" and "24", and "33" is registered last. A new
    /// entry's id therefore has to be chosen by hand, not by counting entries.
    /// </summary>
    public BaseAchievements(AchievementManager manager)
    {
        // The Arcade entries split levels into tiers 1, 2–6, 7–9 and 10–12, plus an all-levels
        // entry. In each entry, the "levelN" keys name the same levels as the int list given to
        // CompleteLevelsInMode, so editing one without the other makes them disagree. The list is
        // created inside the lambda, so each run of the filter allocates a new list.
        manager.AddAchievement(new Achievement("ArcadePlayer", "1", new string[]{"level1"}), new EventFilter((theFilter, theEvent) => AchievementFilterFuncs.CompleteLevelsInMode(theFilter, theEvent, new List<int> { 1 }, GameGlobals.GameMode.Arcade)));
        manager.AddAchievement(new Achievement("ArcadeRegular", "2", new string[] { "level2", "level3", "level4", "level5", "level6" }), new EventFilter((theFilter, theEvent) => AchievementFilterFuncs.CompleteLevelsInMode(theFilter, theEvent, new List<int> { 2, 3, 4, 5, 6 }, GameGlobals.GameMode.Arcade)));
        manager.AddAchievement(new Achievement("ArcadeMaster","3", new string[] { "level7", "level8", "level9" }), new EventFilter((theFilter, theEvent) => AchievementFilterFuncs.CompleteLevelsInMode(theFilter, theEvent, new List<int> { 7, 8, 9 }, GameGlobals.GameMode.Arcade)));
        manager.AddAchievement(new Achievement("ArcadeLegend", "4", new string[] { "level10", "level11", "level12" }), new EventFilter((theFilter, theEvent) => AchievementFilterFuncs.CompleteLevelsInMode(theFilter, theEvent, new List<int> { 10, 11, 12 }, GameGlobals.GameMode.Arcade)));
        manager.AddAchievement(new Achievement("ArcadeGod", "5", new string[] { "level1", "level2", "level3", "level4", "level5", "level6", "level7", "level8", "level9", "level10", "level11", "level12" }), new EventFilter((theFilter, theEvent) => AchievementFilterFuncs.CompleteLevelsInMode(theFilter, theEvent, new List<int> { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12 }, GameGlobals.GameMode.Arcade)));
        // The BossRun entries repeat the Arcade tiers and level lists, differing only in
        // GameMode.BossRun and the ids. Their ids run 6, 7, 8, 10, 12.
        manager.AddAchievement(new Achievement("GuardianDefeater","6", new string[] { "level1" }), new EventFilter((theFilter, theEvent) => AchievementFilterFuncs.CompleteLevelsInMode(theFilter, theEvent, new List<int> { 1 }, GameGlobals.GameMode.BossRun)));
        manager.AddAchievement(new Achievement("GuardianDestroyer", "7", new string[] { "level2", "level3", "level4", "level5", "level6" }), new EventFilter((theFilter, theEvent) => AchievementFilterFuncs.CompleteLevelsInMode(theFilter, theEvent, new List<int> { 2, 3, 4, 5, 6 }, GameGlobals.GameMode.BossRun)));
        manager.AddAchievement(new Achievement("GuardianSlayer", "8", new string[] { "level7", "level8", "level9" }), new EventFilter((theFilter, theEvent) => AchievementFilterFuncs.CompleteLevelsInMode(theFilter, theEvent, new List<int> { 7, 8, 9 }, GameGlobals.GameMode.BossRun)));
        manager.AddAchievement(new Achievement("GuardianObliterator", "10", new string[] { "level10", "level11", "level12" }), new EventFilter((theFilter, theEvent) => AchievementFilterFuncs.CompleteLevelsInMode(theFilter, theEvent, new List<int> { 10, 11, 12 }, GameGlobals.GameMode.BossRun)));
        manager.AddAchievement(new Achievement("GuardianGod", "12", new string[] { "level1", "level2", "level3", "level4", "level5", "level6", "level7", "level8", "level9", "level10", "level11", "level12" }), new EventFilter((theFilter, theEvent) => AchievementFilterFuncs.CompleteLevelsInMode(theFilter, theEvent, new List<int> { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12 }, GameGlobals.GameMode.BossRun)));
        // Passes 60 seconds in Horde mode with an empty level list, while its key array holds only
        // "all".
        manager.AddAchievement(new Achievement("HordeMaster", "13", new string[]{"all"}), new EventFilter((theFilter, theEvent) => AchievementFilterFuncs.SurviveForTime(theFilter, theEvent, 60f, GameGlobals.GameMode.Horde, new List<int>())));
        // Keys and int list both cover levels 1 to 12, paired with a 150 second threshold, which
        // is 2.5 times the HordeMaster value.
        manager.AddAchievement(new Achievement("HordeGod", "14", new string[] { "level1", "level2", "level3", "level4", "level5", "level6", "level7", "level8", "level9", "level10", "level11", "level12" }), new EventFilter((theFilter, theEvent) => AchievementFilterFuncs.SurviveForTime(theFilter, theEvent, 150f, GameGlobals.GameMode.Horde, new List<int> { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12 })));
        // Passes -1 as the level argument, where the entries below pass 1 to 12. It also uses the
        // single "all" key instead of the five medal keys.
        manager.AddAchievement(new Achievement("MedalWinner","15", new string[] { "all" }), new EventFilter((theFilter, theEvent) => AchievementFilterFuncs.CompleteMedalOnLevel(theFilter, theEvent, -1)));
        // From here through AllMedals5A, each entry passes one level number, rising from 1 to 12,
        // and uses the same keys medal1 to medal5. The level comes only from the int argument, not
        // from the name's suffix.
        manager.AddAchievement(new Achievement("AllMedals1A", "16", new string[] { "medal1" , "medal2", "medal3", "medal4", "medal5" }), new EventFilter((theFilter, theEvent) => AchievementFilterFuncs.CompleteMedalOnLevel(theFilter, theEvent, 1)));
        manager.AddAchievement(new Achievement("AllMedals1B", "17", new string[] { "medal1" , "medal2", "medal3", "medal4", "medal5" }), new EventFilter((theFilter, theEvent) => AchievementFilterFuncs.CompleteMedalOnLevel(theFilter, theEvent, 2)));
        manager.AddAchievement(new Achievement("AllMedals1C", "18", new string[] { "medal1" , "medal2", "medal3", "medal4", "medal5" }), new EventFilter((theFilter, theEvent) => AchievementFilterFuncs.CompleteMedalOnLevel(theFilter, theEvent, 3)));
        manager.AddAchievement(new Achievement("AllMedals2A", "19", new string[] { "medal1" , "medal2", "medal3", "medal4", "medal5" }), new EventFilter((theFilter, theEvent) => AchievementFilterFuncs.CompleteMedalOnLevel(theFilter, theEvent, 4)));
        manager.AddAchievement(new Achievement("AllMedals2B", "20", new string[] { "medal1" , "medal2", "medal3", "medal4", "medal5" }), new EventFilter((theFilter, theEvent) => AchievementFilterFuncs.CompleteMedalOnLevel(theFilter, theEvent, 5)));
        manager.AddAchievement(new Achievement("AllMedals2C", "21", new string[] { "medal1" , "medal2", "medal3", "medal4", "medal5" }), new EventFilter((theFilter, theEvent) => AchievementFilterFuncs.CompleteMedalOnLevel(theFilter, theEvent, 6)));
        manager.AddAchievement(new Achievement("AllMedals3A", "22", new string[] { "medal1" , "medal2", "medal3", "medal4", "medal5" }), new EventFilter((theFilter, theEvent) => AchievementFilterFuncs.CompleteMedalOnLevel(theFilter, theEvent, 7)));
        manager.AddAchievement(new Achievement("AllMedals3B", "23", new string[] { "medal1" , "medal2", "medal3", "medal4", "medal5" }), new EventFilter((theFilter, theEvent) => AchievementFilterFuncs.CompleteMedalOnLevel(theFilter, theEvent, 8)));
        manager.AddAchievement(new Achievement("AllMedals3C", "36", new string[] { "medal1" , "medal2", "medal3", "medal4", "medal5" }), new EventFilter((theFilter, theEvent) => AchievementFilterFuncs.CompleteMedalOnLevel(theFilter, theEvent, 9)));
        manager.AddAchievement(new Achievement("AllMedals4A", "24", new string[] { "medal1" , "medal2", "medal3", "medal4", "medal5" }), new EventFilter((theFilter, theEvent) => AchievementFilterFuncs.CompleteMedalOnLevel(theFilter, theEvent, 10)));
        manager.AddAchievement(new Achievement("AllMedals4B", "25", new string[] { "medal1" , "medal2", "medal3", "medal4", "medal5" }), new EventFilter((theFilter, theEvent) => AchievementFilterFuncs.CompleteMedalOnLevel(theFilter, theEvent, 11)));
        manager.AddAchievement(new Achievement("AllMedals5A", "26", new string[] { "medal1" , "medal2", "medal3", "medal4", "medal5" }), new EventFilter((theFilter, theEvent) => AchievementFilterFuncs.CompleteMedalOnLevel(theFilter, theEvent, 12)));
        // The key array holds one "levelN-medalM" string for each level and medal: 12 levels times
        // 5 medals gives 60 keys. C# array initializers accept the trailing comma after the last
        // key. The helper gets no arguments beyond the filter and the event.
        manager.AddAchievement(new Achievement("MedalGod", "27", new string[] { "level1-medal1", "level1-medal2", "level1-medal3", "level1-medal4", "level1-medal5", "level2-medal1", "level2-medal2", "level2-medal3", "level2-medal4", "level2-medal5", 
            "level3-medal1", "level3-medal2", "level3-medal3", "level3-medal4", "level3-medal5", "level4-medal1", "level4-medal2", "level4-medal3", "level4-medal4", "level4-medal5",
            "level5-medal1", "level5-medal2", "level5-medal3", "level5-medal4", "level5-medal5", "level6-medal1", "level6-medal2", "level6-medal3", "level6-medal4", "level6-medal5",
            "level7-medal1", "level7-medal2", "level7-medal3", "level7-medal4", "level7-medal5", "level8-medal1", "level8-medal2", "level8-medal3", "level8-medal4", "level8-medal5",
            "level9-medal1", "level9-medal2", "level9-medal3", "level9-medal4", "level9-medal5", "level10-medal1", "level10-medal2", "level10-medal3", "level10-medal4", "level10-medal5",
            "level11-medal1", "level11-medal2", "level11-medal3", "level11-medal4", "level11-medal5", "level12-medal1", "level12-medal2", "level12-medal3", "level12-medal4", "level12-medal5",}),new EventFilter((theFilter, theEvent) => AchievementFilterFuncs.CompleteAllMedalsAllLevels(theFilter, theEvent)));
        // The three skill-level entries share one helper and differ only in the SkillLevel value.
        // The Hyper entry below uses its own helper, with no skill argument.
        manager.AddAchievement(new Achievement("100%Normal", "28", new string[] { "all" }), new EventFilter((theFilter, theEvent) => AchievementFilterFuncs.CompletionPercent100ForSkillLevel(theFilter, theEvent, GameGlobals.SkillLevel.Normal)));
        manager.AddAchievement(new Achievement("100%Hard", "29", new string[] { "all" }), new EventFilter((theFilter, theEvent) => AchievementFilterFuncs.CompletionPercent100ForSkillLevel(theFilter, theEvent, GameGlobals.SkillLevel.Hard)));
        manager.AddAchievement(new Achievement("100%Retro", "30", new string[] { "all" }), new EventFilter((theFilter, theEvent) => AchievementFilterFuncs.CompletionPercent100ForSkillLevel(theFilter, theEvent, GameGlobals.SkillLevel.Retrogamer)));
        manager.AddAchievement(new Achievement("100%Hyper", "31", new string[] { "all" }), new EventFilter((theFilter, theEvent) => AchievementFilterFuncs.HyperCompletionPrecent100(theFilter, theEvent)));
        // Score thresholds are int literals. ScoreInMode gets 48000 for Arcade here and 64000 for
        // BossRun on the next line.
        manager.AddAchievement(new Achievement("HighScoreArcade", "32", new string[] { "all" }), new EventFilter((theFilter, theEvent) => AchievementFilterFuncs.ScoreInMode(theFilter, theEvent, GameGlobals.GameMode.Arcade, 48000)));
        manager.AddAchievement(new Achievement("HighScoreBossRun", "34", new string[] { "all" }), new EventFilter((theFilter, theEvent) => AchievementFilterFuncs.ScoreInMode(theFilter, theEvent, GameGlobals.GameMode.BossRun, 64000)));
        // Unlike the two ScoreInMode entries, this passes 350000 to HighScoreAchieved with no game
        // mode.
        manager.AddAchievement(new Achievement("HighScoreHero", "35", new string[] { "all" }), new EventFilter((theFilter, theEvent) => AchievementFilterFuncs.HighScoreAchieved(theFilter, theEvent, 350000)));
        // Passes 240 as an int literal, unlike the float literals 60f and 150f given to
        // SurviveForTime. The parameter type of BestTimeAchieved decides how the value is read.
        manager.AddAchievement(new Achievement("SurvivalLegend", "33", new string[] { "all" }), new EventFilter((theFilter, theEvent) => AchievementFilterFuncs.BestTimeAchieved(theFilter, theEvent, 240)));
    }
}
