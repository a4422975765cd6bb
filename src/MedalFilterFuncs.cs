using GameEvent.Types;

/// <summary>
/// The medal checks. Each reacts to the events it needs, ignores all others, keeps its count or
/// start time in the filter and sets evtFilter.passed when its rule is met. A check on a count
/// "at least" passes as soon as the count is reached; a check on an exact or zero count, or on the
/// level time, is decided at LevelCompleteEvent. MedalManager hands a filter only the events of
/// its own level and clears its state at each LevelStartEvent.
/// </summary>
public static class MedalFilterFuncs
{
	static bool IsType( EntityType required, EntityType type )
	{
		return required == EntityType.Any || required == type;
	}

	static void CountAtLeast( EventFilter evtFilter, bool matches, int count )
	{
		if (matches)
		{
			evtFilter.count++;
			if (evtFilter.count >= count)
			{
				evtFilter.passed = true;
			}
		}
	}

	public static void EnemyCountDestroyedCountGreaterOrEqual( EventFilter evtFilter, GameEvent.Types.GameEvent evt, int count, EntityType type )
	{
		EnemyDestroyedEvent destroyedEvt = evt as EnemyDestroyedEvent;
		CountAtLeast( evtFilter, destroyedEvt != null && IsType( type, destroyedEvt.type ), count );
	}

	/// <summary>
	/// Exactly count kills of the type when the level completes: one more or one fewer fails.
	/// </summary>
	public static void EnemyCountDestroyedCountEqual( EventFilter evtFilter, GameEvent.Types.GameEvent evt, int count, EntityType type )
	{
		EnemyDestroyedEvent destroyedEvt = evt as EnemyDestroyedEvent;
		if (destroyedEvt != null && IsType( type, destroyedEvt.type ))
		{
			evtFilter.count++;
		}
		else if (evt is LevelCompleteEvent && evtFilter.count == count)
		{
			evtFilter.passed = true;
		}
	}

	public static void EnemySpeedKillCountGreaterOrEqual( EventFilter evtFilter, GameEvent.Types.GameEvent evt, int count, EntityType type )
	{
		EnemySpeedKillEvent speedKillEvt = evt as EnemySpeedKillEvent;
		CountAtLeast( evtFilter, speedKillEvt != null && IsType( type, speedKillEvt.type ), count );
	}

	public static void PlayerContactCountGreaterOrEquals( EventFilter evtFilter, GameEvent.Types.GameEvent evt, int count, EntityType type )
	{
		PlayerContactEvent contactEvt = evt as PlayerContactEvent;
		CountAtLeast( evtFilter, contactEvt != null && IsType( type, contactEvt.type ), count );
	}

	/// <summary>
	/// The level completes without a single contact with the type.
	/// </summary>
	public static void PlayerContactCountIsZero( EventFilter evtFilter, GameEvent.Types.GameEvent evt, EntityType type )
	{
		PlayerContactEvent contactEvt = evt as PlayerContactEvent;
		if (contactEvt != null && IsType( type, contactEvt.type ))
		{
			evtFilter.count++;
		}
		else if (evt is LevelCompleteEvent && evtFilter.count == 0)
		{
			evtFilter.passed = true;
		}
	}

	/// <summary>
	/// The level's elapsed time when it completes is at most seconds.
	/// </summary>
	public static void LevelCompleteInTime( EventFilter evtFilter, GameEvent.Types.GameEvent evt, float seconds )
	{
		if (evt is LevelCompleteEvent && evt.time <= seconds)
		{
			evtFilter.passed = true;
		}
	}

	/// <summary>
	/// The boss battle, from its start to the last boss destroyed, lasts at most seconds.
	/// </summary>
	public static void BossesDestroyedinTime( EventFilter evtFilter, GameEvent.Types.GameEvent evt, float seconds )
	{
		BossBattleEvent bossEvt = evt as BossBattleEvent;
		if (bossEvt == null)
		{
			return;
		}

		if (bossEvt.phase == BossBattleEvent.Phase.Started)
		{
			evtFilter.cmpTime = evt.time;
		}
		else
		{
			if (evtFilter.cmpTime >= 0.0f && evt.time - evtFilter.cmpTime <= seconds)
			{
				evtFilter.passed = true;
			}
			evtFilter.cmpTime = -1.0f;
		}
	}

	/// <summary>
	/// The player is still playing seconds after a surge started, and the surge has not ended. Any
	/// event (SurvivalTimeEvent comes every frame) can show that time has passed.
	/// </summary>
	public static void SurgeSurvivalTimeGreaterOrEqual( EventFilter evtFilter, GameEvent.Types.GameEvent evt, float seconds )
	{
		SurgeEvent surgeEvt = evt as SurgeEvent;
		if (surgeEvt != null && surgeEvt.phase == SurgeEvent.Phase.Started)
		{
			if (evtFilter.cmpTime < 0.0f)
			{
				evtFilter.cmpTime = evt.time;
			}
			return;
		}

		if (evtFilter.cmpTime >= 0.0f && evt.time - evtFilter.cmpTime >= seconds)
		{
			evtFilter.passed = true;
		}

		if (surgeEvt != null)
		{
			evtFilter.cmpTime = -1.0f;
		}
	}

	/// <summary>
	/// The score for the level, not the running total, reaches score.
	/// </summary>
	public static void PlayerScoreAchieved( EventFilter evtFilter, GameEvent.Types.GameEvent evt, int score )
	{
		PlayerScoredEvent scoredEvt = evt as PlayerScoredEvent;
		if (scoredEvt != null && scoredEvt.levelScore >= score)
		{
			evtFilter.passed = true;
		}
	}

	/// <summary>
	/// At least count scores made while the multiplier level is multiplier or higher.
	/// </summary>
	public static void PlayerScoreWithMultiplier( EventFilter evtFilter, GameEvent.Types.GameEvent evt, int multiplier, int count )
	{
		PlayerScoredEvent scoredEvt = evt as PlayerScoredEvent;
		CountAtLeast( evtFilter, scoredEvt != null && scoredEvt.multiplierLevel >= multiplier, count );
	}

	public static void MultiplierAchieved( EventFilter evtFilter, GameEvent.Types.GameEvent evt, int multiplier )
	{
		MultiplierEvent multiplierEvt = evt as MultiplierEvent;
		if (multiplierEvt != null && multiplierEvt.multiplierLevel >= multiplier)
		{
			evtFilter.passed = true;
		}
	}

	public static void FlipDodgeCountGreaterOrEquals( EventFilter evtFilter, GameEvent.Types.GameEvent evt, int count )
	{
		CountAtLeast( evtFilter, evt is FlipDodgeEvent, count );
	}

	public static void FormationsDestroyedCountGreaterOrEquals( EventFilter evtFilter, GameEvent.Types.GameEvent evt, int count )
	{
		CountAtLeast( evtFilter, evt is FormationDestroyedEvent, count );
	}

	/// <summary>
	/// At least count hits that leave the energy gauge at energy or lower. SentinelCollider sends the
	/// energy left after each hit; EnergyGauge treats 3 and below as low and 1 as danger.
	/// </summary>
	public static void EnergyGaugeActionCountGreaterOrEqual( EventFilter evtFilter, GameEvent.Types.GameEvent evt, int count, int energy )
	{
		EnergyGaugeEvent energyEvt = evt as EnergyGaugeEvent;
		CountAtLeast( evtFilter, energyEvt != null && energyEvt.currentEnergy <= energy, count );
	}

	/// <summary>
	/// A mine goes off and none is left (EnemyMine counts the others before sending).
	/// </summary>
	public static void AllMinesDetonated( EventFilter evtFilter, GameEvent.Types.GameEvent evt )
	{
		MineDetonatedEvent mineEvt = evt as MineDetonatedEvent;
		if (mineEvt != null && mineEvt.minesRemaining == 0)
		{
			evtFilter.passed = true;
		}
	}
}
