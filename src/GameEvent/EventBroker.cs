/*
 * Each Send method builds one event object from its arguments and passes it to Send, which sets
 * its time from the clock and then calls RecvEvt on the receivers in turn. Each receiver gets the
 * same event object, so a receiver that changes a field changes what later receivers see.
 */
using UnityEngine;
using GameEvent.Types;

namespace GameEvent
{
	public interface IGameEventReceiver
	{
		/// <summary>
		/// Called synchronously from Send. A receiver that sends an event itself, as MedalManager
		/// does, has that event delivered to every receiver before this call returns.
		/// </summary>
		void RecvEvt( Types.GameEvent evt );
	}

	/// <summary>
	/// The clock that stamps events: the level's elapsed time (see TimeHandler.GameEventTimeAdapter).
	/// </summary>
	public interface ITimeProvider
	{
		float Time();
		void Reset();
	}

	/// <summary>
	/// Builds each game event, stamps it with the provider's time and hands it to every receiver,
	/// in the order they were given.
	/// </summary>
	public class EventBroker
	{
		ITimeProvider _timeProvider;
		/// <summary>
		/// The array is stored as given, not copied. An empty array means events are built and
		/// stamped but reach no one.
		/// </summary>
		IGameEventReceiver[] _receivers;

		public EventBroker( ITimeProvider timeProvider, IGameEventReceiver[] receivers )
		{
			_timeProvider = timeProvider;
			_receivers = receivers;
		}

		void Send( Types.GameEvent evt )
		{
			// The clock is read once, before any receiver runs, so every receiver sees the same
			// time even if the clock moves on during delivery.
			evt.time = _timeProvider.Time();
			foreach (IGameEventReceiver receiver in _receivers)
			{
				receiver.RecvEvt( evt );
			}
		}

		/// <summary>
		/// MedalManager takes the current level from this event and clears its filters' state, so
		/// it must come before the level's other events.
		/// </summary>
		public void SendLevelStartEvent( int level ) { Send( new LevelStartEvent { level = level } ); }
		public void SendLevelCompleteEvent( int level, HSGlobals.GameGlobals.GameMode gameMode ) { Send( new LevelCompleteEvent { level = level, gameMode = gameMode } ); }
		public void SendSurvivalTimeEvent( int level, HSGlobals.GameGlobals.GameMode gameMode ) { Send( new SurvivalTimeEvent { level = level, gameMode = gameMode } ); }
		public void SendBossBattleEvent( BossBattleEvent.Phase phase ) { Send( new BossBattleEvent { phase = phase } ); }
		public void SendSurgeEvent( SurgeEvent.Phase phase ) { Send( new SurgeEvent { phase = phase } ); }
		public void SendPlayerScoredEvent( HSGlobals.GameGlobals.GameMode gameMode, int levelScore, int multiplierLevel ) { Send( new PlayerScoredEvent { gameMode = gameMode, levelScore = levelScore, multiplierLevel = multiplierLevel } ); }
		public void SendHighScoreEvent( int highScore ) { Send( new HighScoreEvent { highScore = highScore } ); }
		public void SendBestTimeEvent( int bestTime ) { Send( new BestTimeEvent { bestTime = bestTime } ); }
		public void SendEnemyDestroyedEvent( Vector2 position, EntityType type ) { Send( new EnemyDestroyedEvent { position = position, type = type } ); }
		public void SendEnemySpeedKillEvent( Vector2 position, EntityType type ) { Send( new EnemySpeedKillEvent { position = position, type = type } ); }
		public void SendPlayerContactEvent( EntityType type ) { Send( new PlayerContactEvent { type = type } ); }
		public void SendFlipDodgeEvent() { Send( new FlipDodgeEvent() ); }
		public void SendFormationDestroyedEvent() { Send( new FormationDestroyedEvent() ); }
		public void SendEnergyGaugeEvent( int currentEnergy ) { Send( new EnergyGaugeEvent { currentEnergy = currentEnergy } ); }
		public void SendMineDetonatedEvent( int minesRemaining ) { Send( new MineDetonatedEvent { minesRemaining = minesRemaining } ); }
		public void SendMultiplierEvent( int multiplierLevel ) { Send( new MultiplierEvent { multiplierLevel = multiplierLevel } ); }
		public void SendCompletionPercent100Event( HSGlobals.GameGlobals.SkillLevel skillLevel ) { Send( new CompletionPercent100Event { skillLevel = skillLevel } ); }
		public void SendHyperCompletionEvent() { Send( new HyperCompletionEvent() ); }

		/// <summary>
		/// Raised by MedalManager when a medal is won; medalNumber is the 1-based MedalInfo.MedalIndex.
		/// </summary>
		public void SendMedalUnlockedEvent( int level, int medalNumber ) { Send( new MedalUnlockedEvent { level = level, medalNumber = medalNumber } ); }
	}
}
