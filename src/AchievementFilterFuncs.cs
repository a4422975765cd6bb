/*
 * Static handlers that each test one game event against an achievement's conditions and, on a
 * match, mark a named stage complete on the filter's achievement progress. Each handler first
 * casts the event to the one event type it handles and ignores anything else, so any event can be
 * passed to any handler. The stage names built here, such as "levelN", "medalN", "levelN-medalM"
 * and "all", must equal strings in the achievement's stages set, because progress ignores any
 * other name.
 */
using System.Collections.Generic;

public static class AchievementFilterFuncs
{
	public static void CompleteLevelsInMode( EventFilter evtFilter, GameEvent.Types.GameEvent evt, List<int> requiredLevels, HSGlobals.GameGlobals.GameMode requiredMode )
	{
		GameEvent.Types.LevelCompleteEvent levelCompleteEvent = evt as GameEvent.Types.LevelCompleteEvent;
		if (levelCompleteEvent != null)
		{
			// Level complete in game mode
			if (levelCompleteEvent.gameMode == requiredMode)
			{
				// Only listed levels count: completing level 3 in the required mode with
				// requiredLevels {1,3} marks stage "level3".
				if (requiredLevels.Contains( levelCompleteEvent.level ))
				{
					string stage = string.Format( "level{0}", levelCompleteEvent.level );
					evtFilter.achievement.progress.SetStageComplete( stage );
				}
			}
		}
	}

    public static void SurviveForTime( EventFilter evtFilter, GameEvent.Types.GameEvent evt, float requiredTime, HSGlobals.GameGlobals.GameMode requiredMode, List<int> requiredLevels )
    {
        GameEvent.Types.SurvivalTimeEvent levelSurvivalEvent = evt as GameEvent.Types.SurvivalTimeEvent;
        if (levelSurvivalEvent != null)
        {
            // Survived long enough in game mode
            if (levelSurvivalEvent.gameMode == requiredMode)
            {
                // Meeting the time exactly is enough, and a longer run also counts; for example,
                // time 95 against requiredTime 90 passes.
                if ( levelSurvivalEvent.time >= requiredTime)
                {
					if ( requiredLevels.Count == 0 ) // if no levels are specified, it means all
					{
						evtFilter.achievement.progress.SetStageComplete( "all" );
					}
					else if (requiredLevels.Contains( levelSurvivalEvent.level ))
					{
						// With levels {2,5}, surviving long enough on level 5 marks "level5", and
						// an unlisted level marks nothing.
						string stage = string.Format( "level{0}", levelSurvivalEvent.level );
						evtFilter.achievement.progress.SetStageComplete( stage );
					}
                }
            }
        }
    }

	public static void CompleteMedalOnLevel( EventFilter evtFilter, GameEvent.Types.GameEvent evt, int level )
	{
		GameEvent.Types.MedalUnlockedEvent medalEvt = evt as GameEvent.Types.MedalUnlockedEvent;
		if (medalEvt != null)
		{
            // A level of -1 accepts a medal on any level and completes the single "all" stage;
            // otherwise only medals on the given level count, each marking a stage by its medal
            // number, so medal 2 gives "medal2".
            if( level == -1 || level == medalEvt.level )
            {
                if( level == -1)
                {
                    evtFilter.achievement.progress.SetStageComplete("all");
                }
                else
                {
				    string stage = string.Format( "medal{0}", medalEvt.medalNumber );
				    evtFilter.achievement.progress.SetStageComplete( stage );
                }
            }
		}
	}

	public static void CompleteAllMedalsAllLevels( EventFilter evtFilter, GameEvent.Types.GameEvent evt )
	{
		GameEvent.Types.MedalUnlockedEvent medalEvt = evt as GameEvent.Types.MedalUnlockedEvent;
		if (medalEvt != null)
		{
			// The stage encodes both level and medal, so level 4 medal 1 gives "level4-medal1",
			// and the achievement unlocks only after every listed pair has been reported.
			string stage = string.Format( "level{0}-medal{1}", medalEvt.level, medalEvt.medalNumber );
			evtFilter.achievement.progress.SetStageComplete( stage );
		}
	}

	public static void CompletionPercent100ForSkillLevel( EventFilter evtFilter, GameEvent.Types.GameEvent evt, HSGlobals.GameGlobals.SkillLevel skillLevel )
	{
		GameEvent.Types.CompletionPercent100Event cmpEvt = evt as GameEvent.Types.CompletionPercent100Event;
		if (cmpEvt != null)
		{
			// Only a full-completion event for exactly this skill level completes the achievement.
			if (cmpEvt.skillLevel == skillLevel)
			{
				evtFilter.achievement.progress.SetStageComplete( "all" );
			}
		}
	}

    public static void HyperCompletionPrecent100( EventFilter evtFilter, GameEvent.Types.GameEvent evt )
    {
        GameEvent.Types.HyperCompletionEvent hyperCmpEvt = evt as GameEvent.Types.HyperCompletionEvent;
        if (hyperCmpEvt != null)
        {
            // Any hyper completion event completes the achievement, with no further check.
            evtFilter.achievement.progress.SetStageComplete( "all" );
        }
    }

	public static void ScoreInMode( EventFilter evtFilter, GameEvent.Types.GameEvent evt, HSGlobals.GameGlobals.GameMode requiredGameMode, int requiredScore )
	{
		GameEvent.Types.PlayerScoredEvent playerScoredEvent = evt as GameEvent.Types.PlayerScoredEvent;
		if (playerScoredEvent != null)
		{
			// Mode and score must both match; a level score of 5000 against requiredScore 5000
			// counts.
			if (playerScoredEvent.gameMode == requiredGameMode && playerScoredEvent.levelScore >= requiredScore)
			{
				evtFilter.achievement.progress.SetStageComplete( "all" );
			}
		}
	}

    public static void HighScoreAchieved( EventFilter evtFilter, GameEvent.Types.GameEvent evt, int requiredScore )
    {
        GameEvent.Types.HighScoreEvent highScoreEvent = evt as GameEvent.Types.HighScoreEvent;
        if (highScoreEvent != null)
        {
            // One high score report at or above the requirement completes the single "all" stage.
            if (highScoreEvent.highScore >= requiredScore)
            {
                evtFilter.achievement.progress.SetStageComplete( "all" );
            }
        }
    }

    public static void BestTimeAchieved( EventFilter evtFilter, GameEvent.Types.GameEvent evt, int requiredTime)
    {
        GameEvent.Types.BestTimeEvent bestTimeEvent = evt as GameEvent.Types.BestTimeEvent;
        if (bestTimeEvent != null)
        {
            // A best time of 120 against requiredTime 120 completes the achievement, using the
            // same at-or-above test as the score handlers.
            if (bestTimeEvent.bestTime >= requiredTime)
            {
                evtFilter.achievement.progress.SetStageComplete( "all" );
            }
        }
    }

}
