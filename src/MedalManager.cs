using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds each level's medals with the filter that decides it. Events go only to the filters of
/// the level being played (the last LevelStartEvent); a filter that passes wins its medal, which is
/// recorded in medalsRecord and announced with a MedalUnlockedEvent through the game's broker.
/// </summary>
public class MedalManager : GameEvent.IGameEventReceiver
{
	class MedalAward
	{
		public int levelNumber;
		public MedalInfo medalInfo;
		public EventFilter filter;
	}

	Dictionary<string, MedalAward> _awards;
	int _currentLevel;

	public MedalsRecord medalsRecord;

	public MedalManager()
	{
		_awards = new Dictionary<string, MedalAward>();
		medalsRecord = new MedalsRecord();
	}

	static string Key( int levelNumber, int medalIndex )
	{
		return string.Format( "level{0}-medal{1}", levelNumber, medalIndex );
	}

	/// <summary>
	/// The title screen loads the medals each time it opens, so adding a medal again replaces it
	/// (with the text of the language then active).
	/// </summary>
	public void AddMedalAward( int levelNumber, MedalInfo medalInfo, EventFilter filter )
	{
		_awards[Key( levelNumber, medalInfo.MedalIndex )] = new MedalAward { levelNumber = levelNumber, medalInfo = medalInfo, filter = filter };
	}

	/// <summary>
	/// Both numbers are 1-based; null for a medal that was never added.
	/// </summary>
	public MedalInfo GetMedalInfo( int levelNumber, int medalIndex )
	{
		MedalAward award;
		return _awards.TryGetValue( Key( levelNumber, medalIndex ), out award ) ? award.medalInfo : null;
	}

	public void RecvEvt( GameEvent.Types.GameEvent evt )
	{
		GameEvent.Types.LevelStartEvent lse = evt as GameEvent.Types.LevelStartEvent;
		if (lse != null)
		{
			_currentLevel = lse.level;
		}

		// Awarding sends a MedalUnlockedEvent back here while this loop runs; the collection is
		// not changed by that, so the loop goes on.
		foreach (MedalAward award in _awards.Values)
		{
			EventFilter filter = award.filter;
			if (lse != null)
			{
				// A level start clears every filter's counts and times before that filter sees the event.
				filter.cmpTime = -1.0f;
				filter.count = 0;
				filter.passed = false;
			}

			if (award.levelNumber != _currentLevel)
			{
				continue;
			}

			filter.ProcessEvent( evt );
			if (filter.passed && !medalsRecord.MedalOwnedByIndex( award.levelNumber, award.medalInfo.MedalIndex ))
			{
				medalsRecord.SetMedalOwnedByIndex( award.levelNumber, award.medalInfo.MedalIndex );
				Debug.Log( string.Format( "MedalUnlock:Level={0}, Medal={1} {2}", award.levelNumber, award.medalInfo.MedalIndex, award.medalInfo.MedalName ) );
				HSGlobals.GameGlobals.gameEvent.SendMedalUnlockedEvent( award.levelNumber, award.medalInfo.MedalIndex );
			}
		}
	}
}
