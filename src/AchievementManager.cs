/*
 * Keeps one event filter per achievement id, passes every received game event through all of them,
 * and saves or restores each achievement's completed stages as a serializable record. Restoring
 * clears all progress first, so achievements missing from the record end up with no stages
 * complete.
 */
using System.Collections.Generic;

public class AchievementManager : GameEvent.IGameEventReceiver
{
    Dictionary<string, EventFilter> _filters;

	public AchievementManager()
	{
		_filters = new Dictionary<string, EventFilter>();
	}

	public void AddAchievement( Achievement achievement, EventFilter evtFilter )
	{
		// Links the filter to its achievement so handlers can reach its progress; Dictionary.Add
		// throws if the id is already registered.
		evtFilter.achievement = achievement;

		_filters.Add( achievement.id, evtFilter );
	}

    public EventFilter GetAchievementFilter( string achID )
    {
        return _filters[achID];
    }

    public AchievementRecord StoreProgress()
    {
        AchievementRecord record = new AchievementRecord();
        foreach (KeyValuePair<string, EventFilter> filterPair in _filters)
        {
            AchievementRecord.AchievementStore store = new AchievementRecord.AchievementStore( filterPair.Key, filterPair.Value.achievement.progress.stagesComplete );
            record.progress.Add( store );
        }
        return record;
    }
    public void ResetProgress()
    {
        foreach (var pair in _filters)
        {
            pair.Value.achievement.progress.ResetProgress();
        }
    }
    public void RestoreProgress( AchievementRecord ar )
    {
        ResetProgress();
        foreach (AchievementRecord.AchievementStore store in ar.progress)
        {
            if (_filters.ContainsKey( store.id ))
            {
                // Record ids with no registered filter are skipped, and the stored list object
                // itself becomes the progress list.
                _filters[store.id].achievement.progress.stagesComplete = store.stagesComplete;
            }
        }
    }

	public void RecvEvt( GameEvent.Types.GameEvent evt )
	{
		GameEvent.Types.LevelStartEvent lse = evt as GameEvent.Types.LevelStartEvent;
		foreach (var pair in _filters)
		{
			var filter = pair.Value;
			// The reset happens per filter before ProcessEvent, so the start event is processed
			// with cmpTime already at -1.
			if (lse != null)
			{
				filter.cmpTime = -1.0f;
			}
			filter.ProcessEvent( evt );
		}
	}
}
