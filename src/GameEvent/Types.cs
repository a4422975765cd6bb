using UnityEngine;

// The events EventBroker sends. Receivers tell them apart with 'as'; every event carries the time
// it was sent (the level's elapsed time from the broker's time provider).
namespace GameEvent.Types
{
	public class GameEvent
	{
		public float time;
	}

	public class LevelStartEvent : GameEvent
	{
		public int level;
	}

	public class LevelCompleteEvent : GameEvent
	{
		public int level;
		public HSGlobals.GameGlobals.GameMode gameMode;
	}

	public class SurvivalTimeEvent : GameEvent
	{
		public int level;
		public HSGlobals.GameGlobals.GameMode gameMode;
	}

	public class BossBattleEvent : GameEvent
	{
		public enum Phase { Started, Ended }
		public Phase phase;
	}

	public class SurgeEvent : GameEvent
	{
		public enum Phase { Started, Ended }
		public Phase phase;
	}

	public class PlayerScoredEvent : GameEvent
	{
		public HSGlobals.GameGlobals.GameMode gameMode;
		public int levelScore;
		public int multiplierLevel;
	}

	public class HighScoreEvent : GameEvent
	{
		public int highScore;
	}

	public class BestTimeEvent : GameEvent
	{
		public int bestTime;
	}

	public class EnemyDestroyedEvent : GameEvent
	{
		public Vector2 position;
		public EntityType type;
	}

	public class EnemySpeedKillEvent : GameEvent
	{
		public Vector2 position;
		public EntityType type;
	}

	public class PlayerContactEvent : GameEvent
	{
		public EntityType type;
	}

	public class FlipDodgeEvent : GameEvent
	{
	}

	public class FormationDestroyedEvent : GameEvent
	{
	}

	/// <summary>
	/// Sent when a hit lowers the player's energy; currentEnergy is the energy left.
	/// </summary>
	public class EnergyGaugeEvent : GameEvent
	{
		public int currentEnergy;
	}

	public class MineDetonatedEvent : GameEvent
	{
		public int minesRemaining;
	}

	public class MultiplierEvent : GameEvent
	{
		public int multiplierLevel;
	}

	public class MedalUnlockedEvent : GameEvent
	{
		public int level;
		public int medalNumber;
	}

	public class CompletionPercent100Event : GameEvent
	{
		public HSGlobals.GameGlobals.SkillLevel skillLevel;
	}

	public class HyperCompletionEvent : GameEvent
	{
	}
}
