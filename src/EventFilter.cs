/// <summary>
/// Runs one check (an achievement's or a medal's) on every event it is handed, and keeps the state
/// that check needs between events. The owning manager resets that state at each LevelStartEvent.
/// </summary>
public class EventFilter
{
	public delegate void ProcessEventFunc( EventFilter evtFilter, GameEvent.Types.GameEvent evt );

	ProcessEventFunc _processEventFunc;

	public EventFilter( ProcessEventFunc processEventFunc )
	{
		_processEventFunc = processEventFunc;
	}

	/// <summary>
	/// Set by AchievementManager.AddAchievement; null for medal filters.
	/// </summary>
	public Achievement achievement;

	/// <summary>
	/// Event time at which a timed phase (boss battle, surge) started; -1 while none is running.
	/// </summary>
	public float cmpTime = -1.0f;

	/// <summary>
	/// Matching events counted since the level started.
	/// </summary>
	public int count;

	/// <summary>
	/// Set by a medal check when its rule is met; MedalManager then awards the medal.
	/// </summary>
	public bool passed;

	public void ProcessEvent( GameEvent.Types.GameEvent evt )
	{
		_processEventFunc( this, evt );
	}
}
