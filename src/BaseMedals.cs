/*
 * Builds the fixed medal table for twelve songs, with five medals per song, and pairs each medal
 * with a condition checked against game events. Each condition is a static anonymous method that
 * matches EventFilter.ProcessEventFunc and passes its filter and event, plus hard-coded
 * thresholds, to one MedalFilterFuncs helper. LoadBaseMedalData wraps each of those methods in a
 * new EventFilter and registers it on the supplied MedalManager, together with a MedalInfo holding
 * the medal id and its localized name and description. The class keeps no instance state, so the
 * conditions exist before any instance is created. Registration needs only a MedalManager and a
 * usable LocalizationManager.Instance, since every medal's text is read from it during the call.
 */
using UnityEngine;
using GameEvent.Types;
using HyperSentinel.Localization;

/// <summary>
/// Where medals are assigned
/// </summary>
public class BaseMedals
{
	#region Song 1 Medal Filters

	/// <summary>
	/// Song 1, medal 1. The body has no return statement, so ProcessEventFunc returns void and
	/// whatever the helper decides must reach the medal system through evtFilter or state the
	/// helper reaches itself. The same holds for every filter below. Here the count 4 and
	/// EntityType.Aliennoid are passed, and medal 1 of all twelve songs uses exactly this pair.
	/// </summary>
	private static EventFilter.ProcessEventFunc song1AlienAceFilter = delegate(EventFilter evtFilter, GameEvent.Types.GameEvent evt)
	{
		// Argument order is filter, event, count, entity type. The helper's name says
		// greater-or-equal, unlike the Equal variant used by some later filters.
		MedalFilterFuncs.EnemyCountDestroyedCountGreaterOrEqual(evtFilter, evt, 4, EntityType.Aliennoid);
	};

    /// <summary>
    /// Speed star limit for song 1. The limits per song, in order, are 35, 70, 100, 110, 120, 110,
    /// 150, 180, 210, 210, 210 and 330, so later songs mostly get more room.
    /// </summary>
    private static EventFilter.ProcessEventFunc song1SpeedStarFilter = delegate (EventFilter evtFilter, GameEvent.Types.GameEvent evt)
    {
        // The limit is a float literal, while the count-based helpers take integers.
        MedalFilterFuncs.LevelCompleteInTime(evtFilter, evt, 35f);
    };

    /// <summary>
    /// EntityType.Any is passed instead of one kind, so the helper is not narrowed to a single
    /// enemy type. Song 9 uses the same call with 10 instead of 8.
    /// </summary>
    private static EventFilter.ProcessEventFunc song1SpeedKillFilter = delegate (EventFilter evtFilter, GameEvent.Types.GameEvent evt)
    {
        MedalFilterFuncs.EnemySpeedKillCountGreaterOrEqual(evtFilter, evt, 8, EntityType.Any);
    };

    /// <summary>
    /// Score target for song 1. Songs 3 and 9 use 12000 and song 12 uses 30000 with the same
    /// helper.
    /// </summary>
    private static EventFilter.ProcessEventFunc song1JackpotFilter = delegate (EventFilter evtFilter, GameEvent.Types.GameEvent evt)
    {
        MedalFilterFuncs.PlayerScoreAchieved(evtFilter, evt, 5000);
    };

	/// <summary>
	/// Song 1's fifth medal is the only one that calls MultiplierAchieved, and it passes 5.
	/// </summary>
	private static EventFilter.ProcessEventFunc song1ScoreMasterFilter = delegate(EventFilter evtFilter, GameEvent.Types.GameEvent evt)
	{
		MedalFilterFuncs.MultiplierAchieved(evtFilter, evt, 5);
	};
	#endregion

	#region Song 2 Medal Filters
	/// <summary>
	/// Identical in body to song1AlienAceFilter, but it is a separate field. Changing the threshold
	/// here affects only the song 2 registration that references it.
	/// </summary>
	private static EventFilter.ProcessEventFunc song2AlienAceFilter = delegate(EventFilter evtFilter, GameEvent.Types.GameEvent evt)
	{
		MedalFilterFuncs.EnemyCountDestroyedCountGreaterOrEqual(evtFilter, evt, 4, EntityType.Aliennoid);
	};

	/// <summary>
	/// Song 2 doubles song 1's speed star limit, from 35 to 70.
	/// </summary>
	private static EventFilter.ProcessEventFunc song2SpeedStarFilter = delegate(EventFilter evtFilter, GameEvent.Types.GameEvent evt)
	{
		MedalFilterFuncs.LevelCompleteInTime(evtFilter, evt, 70f);
	};

	/// <summary>
	/// Hunter count of 4. Songs 5 and 10 repeat this exact call in their own fields.
	/// </summary>
	private static EventFilter.ProcessEventFunc song2TheHunterFilter = delegate(EventFilter evtFilter, GameEvent.Types.GameEvent evt)
	{
	    MedalFilterFuncs.EnemyCountDestroyedCountGreaterOrEqual(evtFilter, evt, 4, EntityType.Hunter);
	};

	/// <summary>
	/// Boss helper with a limit of 60. Song 8 uses the same helper with 165.
	/// </summary>
	private static EventFilter.ProcessEventFunc song2TakedownFilter = delegate(EventFilter evtFilter, GameEvent.Types.GameEvent evt)
	{
		MedalFilterFuncs.BossesDestroyedinTime(evtFilter, evt, 60f);
	};

	/// <summary>
	/// Counts contacts with EntityType.ScorePickup against 6. Song 6 uses an identical copy.
	/// </summary>
	private static EventFilter.ProcessEventFunc song2ScoreDashFilter = delegate(EventFilter evtFilter, GameEvent.Types.GameEvent evt)
	{
		MedalFilterFuncs.PlayerContactCountGreaterOrEquals(evtFilter, evt, 6, EntityType.ScorePickup);
	};
	#endregion

	#region Song 3 Medal Filters
	/// <summary>
	/// Song 3, medal 1, with the same count and type as every other song's first medal.
	/// </summary>
	private static EventFilter.ProcessEventFunc song3AlienAceFilter = delegate(EventFilter evtFilter, GameEvent.Types.GameEvent evt)
	{
		MedalFilterFuncs.EnemyCountDestroyedCountGreaterOrEqual(evtFilter, evt, 4, EntityType.Aliennoid);
	};

    /// <summary>
    /// Limit of 100 for song 3, up from song 2's 70.
    /// </summary>
    private static EventFilter.ProcessEventFunc song3SpeedStarFilter = delegate (EventFilter evtFilter, GameEvent.Types.GameEvent evt)
    {
        MedalFilterFuncs.LevelCompleteInTime(evtFilter, evt, 100f);
    };

	/// <summary>
	/// Uses the Equal variant rather than GreaterOrEqual, with a target of 2 ground cannons. Songs
	/// 8 and 11 call the same helper with 3 and 4.
	/// </summary>
	private static EventFilter.ProcessEventFunc song3CannonFodderFilter = delegate(EventFilter evtFilter, GameEvent.Types.GameEvent evt)
	{
		MedalFilterFuncs.EnemyCountDestroyedCountEqual(evtFilter, evt, 2, EntityType.GroundCannon);
	};

	/// <summary>
	/// Horde count of 10. Song 12 reuses these values in song12WipeoutFilter.
	/// </summary>
	private static EventFilter.ProcessEventFunc song3WipeoutFilter = delegate(EventFilter evtFilter, GameEvent.Types.GameEvent evt)
	{
		MedalFilterFuncs.EnemyCountDestroyedCountGreaterOrEqual(evtFilter, evt, 10, EntityType.Horde);
	};

	/// <summary>
	/// Score target of 12000, the same as song 9.
	/// </summary>
	private static EventFilter.ProcessEventFunc song3JackpotFilter = delegate(EventFilter evtFilter, GameEvent.Types.GameEvent evt)
	{
		MedalFilterFuncs.PlayerScoreAchieved(evtFilter, evt, 12000);
	};
	#endregion

	#region Song 4 Medal Filters
	/// <summary>
	/// Song 4, medal 1; the body matches the other songs' first filters.
	/// </summary>
	private static EventFilter.ProcessEventFunc song4AlienAceFilter = delegate(EventFilter evtFilter, GameEvent.Types.GameEvent evt)
	{
		MedalFilterFuncs.EnemyCountDestroyedCountGreaterOrEqual(evtFilter, evt, 4, EntityType.Aliennoid);
	};

	/// <summary>
	/// Limit of 110. Song 6 reuses 110 even though song 5 sits between them at 120.
	/// </summary>
	private static EventFilter.ProcessEventFunc song4SpeedStarFilter = delegate(EventFilter evtFilter, GameEvent.Types.GameEvent evt)
	{
		MedalFilterFuncs.LevelCompleteInTime(evtFilter, evt, 110f);
	};

	/// <summary>
	/// Only song 4 calls FlipDodgeCountGreaterOrEquals, and it passes 10.
	/// </summary>
	private static EventFilter.ProcessEventFunc song4FlippedOutFilter = delegate(EventFilter evtFilter, GameEvent.Types.GameEvent evt)
	{
		MedalFilterFuncs.FlipDodgeCountGreaterOrEquals(evtFilter, evt, 10);
	};

	/// <summary>
	/// Formation count of 6. Song 10 calls the same helper with the same value.
	/// </summary>
	private static EventFilter.ProcessEventFunc song4InControlFilter = delegate(EventFilter evtFilter, GameEvent.Types.GameEvent evt)
	{
		MedalFilterFuncs.FormationsDestroyedCountGreaterOrEquals(evtFilter, evt, 6);
	};

	/// <summary>
	/// Survival threshold of 30, passed as a float. Songs 7 and 11 use identical filters.
	/// </summary>
	private static EventFilter.ProcessEventFunc song4SurgeDancerFilter = delegate(EventFilter evtFilter, GameEvent.Types.GameEvent evt)
	{
		MedalFilterFuncs.SurgeSurvivalTimeGreaterOrEqual(evtFilter, evt, 30f);
	};
	#endregion

	#region Song 5 Medal Filters
	/// <summary>
	/// Song 5, medal 1; same arguments as the other songs' first filters.
	/// </summary>
	private static EventFilter.ProcessEventFunc song5AlienAceFilter = delegate(EventFilter evtFilter, GameEvent.Types.GameEvent evt)
	{
		MedalFilterFuncs.EnemyCountDestroyedCountGreaterOrEqual(evtFilter, evt, 4, EntityType.Aliennoid);
	};

	/// <summary>
	/// Limit of 120 for song 5.
	/// </summary>
	private static EventFilter.ProcessEventFunc song5SpeedStarFilter = delegate(EventFilter evtFilter, GameEvent.Types.GameEvent evt)
	{
		MedalFilterFuncs.LevelCompleteInTime(evtFilter, evt, 120f);
	};

	/// <summary>
	/// The helper takes two integers after the event, here 1 and 3. Song 9's filter passes 1 and 2,
	/// so only the second value differs between the two songs.
	/// </summary>
	private static EventFilter.ProcessEventFunc song5OnTheLineFilter = delegate(EventFilter evtFilter, GameEvent.Types.GameEvent evt)
	{
		MedalFilterFuncs.EnergyGaugeActionCountGreaterOrEqual(evtFilter, evt, 1, 3);
	};

	/// <summary>
	/// Same hunter threshold as songs 2 and 10. In this song it is registered as medal 4, not medal
	/// 3.
	/// </summary>
	private static EventFilter.ProcessEventFunc song5TheHunterFilter = delegate(EventFilter evtFilter, GameEvent.Types.GameEvent evt)
	{
		MedalFilterFuncs.EnemyCountDestroyedCountGreaterOrEqual(evtFilter, evt, 4, EntityType.Hunter);
	};

	/// <summary>
	/// Passes 5 then 10, in that order, to PlayerScoreWithMultiplier. Song 7 repeats the call
	/// unchanged.
	/// </summary>
	private static EventFilter.ProcessEventFunc song5MultiplierFilter = delegate(EventFilter evtFilter, GameEvent.Types.GameEvent evt)
	{
		MedalFilterFuncs.PlayerScoreWithMultiplier(evtFilter, evt, 5, 10);
	};
	#endregion

	#region Song 6 Medal Filters
	/// <summary>
	/// Song 6, medal 1; unchanged from the other songs.
	/// </summary>
	private static EventFilter.ProcessEventFunc song6AlienAceFilter = delegate(EventFilter evtFilter, GameEvent.Types.GameEvent evt)
	{
		MedalFilterFuncs.EnemyCountDestroyedCountGreaterOrEqual(evtFilter, evt, 4, EntityType.Aliennoid);
	};

	/// <summary>
	/// Limit of 110, equal to song 4's.
	/// </summary>
	private static EventFilter.ProcessEventFunc song6SpeedStarFilter = delegate(EventFilter evtFilter, GameEvent.Types.GameEvent evt)
	{
		MedalFilterFuncs.LevelCompleteInTime(evtFilter, evt, 110f);
	};

	/// <summary>
	/// Score pickup contact count of 6, copied from song 2.
	/// </summary>
	private static EventFilter.ProcessEventFunc song6ScoreDashFilter = delegate(EventFilter evtFilter, GameEvent.Types.GameEvent evt)
	{
		MedalFilterFuncs.PlayerContactCountGreaterOrEquals(evtFilter, evt, 6, EntityType.ScorePickup);
	};

	/// <summary>
	/// Exact-count variant with 4 and EntityType.Sentient. Song 11 passes 3 to the same helper.
	/// </summary>
	private static EventFilter.ProcessEventFunc song6SentientFilter = delegate(EventFilter evtFilter, GameEvent.Types.GameEvent evt)
	{
		MedalFilterFuncs.EnemyCountDestroyedCountEqual(evtFilter, evt, 4, EntityType.Sentient);
	};

	/// <summary>
	/// Takes no count, only the entity type, here EntityType.Horde. Song 8 calls the same helper
	/// with EntityType.EnemyPlasmaBolt.
	/// </summary>
	private static EventFilter.ProcessEventFunc song6AvoiderFilter = delegate(EventFilter evtFilter, GameEvent.Types.GameEvent evt)
	{
		MedalFilterFuncs.PlayerContactCountIsZero(evtFilter, evt, EntityType.Horde);
	};
	#endregion

	#region Song 7 Medal Filters
	/// <summary>
	/// Song 7, medal 1; same values as every first medal.
	/// </summary>
	private static EventFilter.ProcessEventFunc song7AlienAceFilter = delegate(EventFilter evtFilter, GameEvent.Types.GameEvent evt)
	{
		MedalFilterFuncs.EnemyCountDestroyedCountGreaterOrEqual(evtFilter, evt, 4, EntityType.Aliennoid);
	};

	/// <summary>
	/// Limit of 150 for song 7.
	/// </summary>
	private static EventFilter.ProcessEventFunc song7SpeedStarFilter = delegate(EventFilter evtFilter, GameEvent.Types.GameEvent evt)
	{
		MedalFilterFuncs.LevelCompleteInTime(evtFilter, evt, 150f);
	};

	/// <summary>
	/// The only filter that passes nothing to its helper beyond the filter and the event.
	/// </summary>
	private static EventFilter.ProcessEventFunc song7DetonatorFilter = delegate(EventFilter evtFilter, GameEvent.Types.GameEvent evt)
	{
		MedalFilterFuncs.AllMinesDetonated(evtFilter, evt);
	};

    /// <summary>
    /// Same arguments, 5 and 10, as song5MultiplierFilter.
    /// </summary>
    private static EventFilter.ProcessEventFunc song7MultiplierFilter = delegate (EventFilter evtFilter, GameEvent.Types.GameEvent evt)
    {
        MedalFilterFuncs.PlayerScoreWithMultiplier(evtFilter, evt, 5, 10);
    };

    /// <summary>
    /// Survival threshold of 30, matching songs 4 and 11.
    /// </summary>
    private static EventFilter.ProcessEventFunc song7SurgeDancerFilter = delegate (EventFilter evtFilter, GameEvent.Types.GameEvent evt)
    {
        MedalFilterFuncs.SurgeSurvivalTimeGreaterOrEqual(evtFilter, evt, 30f);
    };
	#endregion

	#region Song 8 Medal Filters
	/// <summary>
	/// Song 8, medal 1; identical to the other first-medal filters.
	/// </summary>
	private static EventFilter.ProcessEventFunc song8AlienAceFilter = delegate(EventFilter evtFilter, GameEvent.Types.GameEvent evt)
	{
		MedalFilterFuncs.EnemyCountDestroyedCountGreaterOrEqual(evtFilter, evt, 4, EntityType.Aliennoid);
	};

	/// <summary>
	/// Limit of 180 for song 8.
	/// </summary>
	private static EventFilter.ProcessEventFunc song8SpeedStarFilter = delegate(EventFilter evtFilter, GameEvent.Types.GameEvent evt)
	{
		MedalFilterFuncs.LevelCompleteInTime(evtFilter, evt, 180f);
	};

	/// <summary>
	/// Boss time of 165, compared with 60 for song 2's takedown medal.
	/// </summary>
	private static EventFilter.ProcessEventFunc song8TakedownFilter = delegate(EventFilter evtFilter, GameEvent.Types.GameEvent evt)
	{
		MedalFilterFuncs.BossesDestroyedinTime(evtFilter, evt, 165f);
	};

	/// <summary>
	/// Exact count of 3 ground cannons, between song 3's 2 and song 11's 4.
	/// </summary>
	private static EventFilter.ProcessEventFunc song8CannonFodderFilter = delegate(EventFilter evtFilter, GameEvent.Types.GameEvent evt)
	{
		MedalFilterFuncs.EnemyCountDestroyedCountEqual(evtFilter, evt, 3, EntityType.GroundCannon);
	};

	private static EventFilter.ProcessEventFunc song8SentryFilter = delegate(EventFilter evtFilter, GameEvent.Types.GameEvent evt)
	{
		// Checks contacts with EntityType.EnemyPlasmaBolt against zero, using the same helper as
		// song 6's horde filter.
		MedalFilterFuncs.PlayerContactCountIsZero(evtFilter, evt, EntityType.EnemyPlasmaBolt);
	};
	#endregion

	#region Song 9 Medal Filters
	/// <summary>
	/// Song 9, medal 1; unchanged.
	/// </summary>
	private static EventFilter.ProcessEventFunc song9AlienAceFilter = delegate(EventFilter evtFilter, GameEvent.Types.GameEvent evt)
	{
		MedalFilterFuncs.EnemyCountDestroyedCountGreaterOrEqual(evtFilter, evt, 4, EntityType.Aliennoid);
	};

	private static EventFilter.ProcessEventFunc song9SpeedStarFilter = delegate(EventFilter evtFilter, GameEvent.Types.GameEvent evt)
	{
		// Limit of 210. Songs 10 and 11 use the same value.
		MedalFilterFuncs.LevelCompleteInTime(evtFilter, evt, 210f);
	};

	private static EventFilter.ProcessEventFunc song9OnTheLineFilter = delegate(EventFilter evtFilter, GameEvent.Types.GameEvent evt)
	{
		// Passes 1 and 2, compared with song 5's 1 and 3.
		MedalFilterFuncs.EnergyGaugeActionCountGreaterOrEqual(evtFilter, evt, 1, 2);
	};

	private static EventFilter.ProcessEventFunc song9SpeedKillFilter = delegate(EventFilter evtFilter, GameEvent.Types.GameEvent evt)
	{
		// Speed kill count of 10 over EntityType.Any, up from song 1's 8.
		MedalFilterFuncs.EnemySpeedKillCountGreaterOrEqual(evtFilter, evt, 10, EntityType.Any);
	};

	private static EventFilter.ProcessEventFunc song9JackpotFilter = delegate(EventFilter evtFilter, GameEvent.Types.GameEvent evt)
	{
		// Score target of 12000, the same as song 3.
		MedalFilterFuncs.PlayerScoreAchieved(evtFilter, evt, 12000);
	};
	#endregion

	#region Song 10 Medal Filters
	/// <summary>
	/// Song 10, medal 1; same count and type as the rest.
	/// </summary>
	private static EventFilter.ProcessEventFunc song10AlienAceFilter = delegate(EventFilter evtFilter, GameEvent.Types.GameEvent evt)
	{
		MedalFilterFuncs.EnemyCountDestroyedCountGreaterOrEqual(evtFilter, evt, 4, EntityType.Aliennoid);
	};

	private static EventFilter.ProcessEventFunc song10SpeedStarFilter = delegate(EventFilter evtFilter, GameEvent.Types.GameEvent evt)
	{
		// Limit of 210, shared with songs 9 and 11.
		MedalFilterFuncs.LevelCompleteInTime(evtFilter, evt, 210f);
	};

	/// <summary>
	/// Spike mine destroyed count of 20. Song 12 has an identical copy.
	/// </summary>
	private static EventFilter.ProcessEventFunc song10MindTheWayFilter = delegate(EventFilter evtFilter, GameEvent.Types.GameEvent evt)
	{
		MedalFilterFuncs.EnemyCountDestroyedCountGreaterOrEqual(evtFilter, evt, 20, EntityType.SpikeMine);
	};

	private static EventFilter.ProcessEventFunc song10InControlFilter = delegate(EventFilter evtFilter, GameEvent.Types.GameEvent evt)
	{
		// Formation count of 6, the same as song 4.
		MedalFilterFuncs.FormationsDestroyedCountGreaterOrEquals(evtFilter, evt, 6);
	};

	private static EventFilter.ProcessEventFunc song10TheHunterFilter = delegate(EventFilter evtFilter, GameEvent.Types.GameEvent evt)
	{
		// Hunter count of 4. In this song it is registered as medal 5.
		MedalFilterFuncs.EnemyCountDestroyedCountGreaterOrEqual(evtFilter, evt, 4, EntityType.Hunter);
	};
	#endregion

	#region Song 11 Medal Filters
	/// <summary>
	/// Song 11, medal 1; same values as every first medal.
	/// </summary>
	private static EventFilter.ProcessEventFunc song11AlienAceFilter = delegate(EventFilter evtFilter, GameEvent.Types.GameEvent evt)
	{
		MedalFilterFuncs.EnemyCountDestroyedCountGreaterOrEqual(evtFilter, evt, 4, EntityType.Aliennoid);
	};

	private static EventFilter.ProcessEventFunc song11SpeedStarFilter = delegate(EventFilter evtFilter, GameEvent.Types.GameEvent evt)
	{
		// Limit of 210, the third song in a row with this value.
		MedalFilterFuncs.LevelCompleteInTime(evtFilter, evt, 210f);
	};

	private static EventFilter.ProcessEventFunc song11SentientFilter = delegate(EventFilter evtFilter, GameEvent.Types.GameEvent evt)
	{
		// Exact-count helper with 3 sentients, compared with 4 in song 6.
		MedalFilterFuncs.EnemyCountDestroyedCountEqual(evtFilter, evt, 3, EntityType.Sentient);
	};

	private static EventFilter.ProcessEventFunc song11CannonFodderFilter = delegate(EventFilter evtFilter, GameEvent.Types.GameEvent evt)
	{
		// Exact count of 4 ground cannons, the highest of the three cannon filters.
		MedalFilterFuncs.EnemyCountDestroyedCountEqual(evtFilter, evt, 4, EntityType.GroundCannon);
	};

	private static EventFilter.ProcessEventFunc song11SurgeDancerFilter = delegate(EventFilter evtFilter, GameEvent.Types.GameEvent evt)
	{
		// Survival threshold of 30, the same as songs 4 and 7.
		MedalFilterFuncs.SurgeSurvivalTimeGreaterOrEqual(evtFilter, evt, 30f);
	};
	#endregion

	#region Song 12 Medal Filters
	/// <summary>
	/// Song 12, medal 1; unchanged from the others.
	/// </summary>
	private static EventFilter.ProcessEventFunc song12AlienAceFilter = delegate(EventFilter evtFilter, GameEvent.Types.GameEvent evt)
	{
		MedalFilterFuncs.EnemyCountDestroyedCountGreaterOrEqual(evtFilter, evt, 4, EntityType.Aliennoid);
	};

	private static EventFilter.ProcessEventFunc song12SpeedStarFilter = delegate(EventFilter evtFilter, GameEvent.Types.GameEvent evt)
	{
		// Limit of 330, the largest speed star limit in the table.
		MedalFilterFuncs.LevelCompleteInTime(evtFilter, evt, 330f);
	};

	private static EventFilter.ProcessEventFunc song12MindTheWayFilter = delegate(EventFilter evtFilter, GameEvent.Types.GameEvent evt)
	{
		// Spike mine count of 20, the same as song 10.
		MedalFilterFuncs.EnemyCountDestroyedCountGreaterOrEqual(evtFilter, evt, 20, EntityType.SpikeMine);
	};

	private static EventFilter.ProcessEventFunc song12WipeoutFilter = delegate(EventFilter evtFilter, GameEvent.Types.GameEvent evt)
	{
		// Horde count of 10, the same as song 3.
		MedalFilterFuncs.EnemyCountDestroyedCountGreaterOrEqual(evtFilter, evt, 10, EntityType.Horde);
	};

	private static EventFilter.ProcessEventFunc song12JackpotFilter = delegate(EventFilter evtFilter, GameEvent.Types.GameEvent evt)
	{
		// Score target of 30000, the highest score threshold here.
		MedalFilterFuncs.PlayerScoreAchieved(evtFilter, evt, 30000);
	};
	#endregion

	/// <summary>
	/// Initializes a new instance of the <see cref="BaseMedals"/> class.
	/// </summary>
	public BaseMedals()
	{
	}

    /// <summary>
    /// Loads the base medal data.
    /// </summary>
    /// <param name="medalManager">Medal manager.</param>
    public void LoadBaseMedalData(MedalManager medalManager)
    {
		#region Song 1 Medals
		// The first argument is the song number and MedalInfo's first argument is the medal id
		// within that song. Ids run 1 to 5 in every song, so only the song and id together
		// identify a medal. The name and description are read from LocalizationManager when this
		// call runs, so the stored strings are those of the language active at that moment. The
		// last two MedalInfo arguments are string.Empty for all sixty medals.
		medalManager.AddMedalAward(
			1,
			new MedalInfo(
			1,
			LocalizationManager.Instance.Value("medal_alienace"),
			LocalizationManager.Instance.Value("medaldesc_alienace"),
			string.Empty,
			string.Empty
			),

			new EventFilter(song1AlienAceFilter)
		);
        // In every song, medal 2 is the speed star medal. Its name key is shared, but its
        // description key carries a numeric suffix that differs per song.
        medalManager.AddMedalAward(
                1,
                new MedalInfo(
                2,
                LocalizationManager.Instance.Value("medal_speedstar"),
                LocalizationManager.Instance.Value("medaldesc_speedstar1"),
                    string.Empty,
                    string.Empty
                    ),

                new EventFilter(song1SpeedStarFilter)
            );

            // A new EventFilter is built around the static delegate on each call, so no two
            // registrations share an EventFilter object.
            medalManager.AddMedalAward(
                1,
                new MedalInfo(
                    3,
                    LocalizationManager.Instance.Value("medal_speedkill"),
                    LocalizationManager.Instance.Value("medaldesc_speedkill1"),
                    string.Empty,
                    string.Empty
                ),

                new EventFilter(song1SpeedKillFilter)
            );

            // The description key here has a suffix, while medal 1's medaldesc_alienace has none
            // and is used by all twelve songs.
            medalManager.AddMedalAward(
                1,
                new MedalInfo(
                    4,
                    LocalizationManager.Instance.Value("medal_jackpot"),
                    LocalizationManager.Instance.Value("medaldesc_jackpot1"),
                    string.Empty,
                    string.Empty
                ),

               new EventFilter(song1JackpotFilter)
            );

		// Last of song 1's five registrations. Medal ids are added in ascending order within each
		// song block.
		medalManager.AddMedalAward(
			1,
			new MedalInfo(
				5,
				LocalizationManager.Instance.Value("medal_scoremaster"),
				LocalizationManager.Instance.Value("medaldesc_scoremaster"),
				string.Empty,
				string.Empty
			),

			new EventFilter(song1ScoreMasterFilter)
		);
		#endregion

		#region Song 2 Medals

		// Song 2 block. Song numbers are passed as plain integer literals, so each block's first
		// argument must match the song its filter fields are named for.
		medalManager.AddMedalAward(
			2,
			new MedalInfo(
			1,
			LocalizationManager.Instance.Value("medal_alienace"),
			LocalizationManager.Instance.Value("medaldesc_alienace"),
			string.Empty,
			string.Empty
			),

			new EventFilter(song2AlienAceFilter)
		);

		// Medal 2 again pairs medal_speedstar with the song's own SpeedStar filter.
		medalManager.AddMedalAward(
				2,
				new MedalInfo(
				2,
				LocalizationManager.Instance.Value("medal_speedstar"),
				LocalizationManager.Instance.Value("medaldesc_speedstar2"),
					string.Empty,
					string.Empty
					),

				new EventFilter(song2SpeedStarFilter)
			);

			// The hunter medal is id 3 here, id 4 in song 5 and id 5 in song 10. Any lookup by id
			// alone will land on different medals in different songs.
			medalManager.AddMedalAward(
				2,
				new MedalInfo(
					3,
					LocalizationManager.Instance.Value("medal_thehunter"),
					LocalizationManager.Instance.Value("medaldesc_thehunter"),
					string.Empty,
					string.Empty
				),

				new EventFilter(song2TheHunterFilter)
			);

			// Description key medaldesc_takedown2; song 8's takedown medal uses
			// medaldesc_takedown8.
			medalManager.AddMedalAward(
				2,
				new MedalInfo(
					4,
					LocalizationManager.Instance.Value("medal_takedown"),
					LocalizationManager.Instance.Value("medaldesc_takedown2"),
					string.Empty,
					string.Empty
				),

				new EventFilter(song2TakedownFilter)
			);

			// medaldesc_scoredash is reused unchanged by song 6.
			medalManager.AddMedalAward(
				2,
				new MedalInfo(
					5,
					LocalizationManager.Instance.Value("medal_scoredash"),
					LocalizationManager.Instance.Value("medaldesc_scoredash"),
					string.Empty,
					string.Empty
				),

				new EventFilter(song2ScoreDashFilter)
			);
		#endregion

		#region Song 3 Medals
		// Song 3 block, following the same five-call layout.
		medalManager.AddMedalAward(
			3,
			new MedalInfo(
			1,
			LocalizationManager.Instance.Value("medal_alienace"),
			LocalizationManager.Instance.Value("medaldesc_alienace"),
			string.Empty,
			string.Empty
			),

			new EventFilter(song3AlienAceFilter)
		);

		// Pairs song 3's filter, with a limit of 100, with description key medaldesc_speedstar4.
		medalManager.AddMedalAward(
				3,
				new MedalInfo(
				2,
				LocalizationManager.Instance.Value("medal_speedstar"),
				LocalizationManager.Instance.Value("medaldesc_speedstar4"),
					string.Empty,
					string.Empty
					),

				new EventFilter(song3SpeedStarFilter)
			);

			// Registers the exact-count cannon filter. The name and description keys are the same
			// ones songs 8 and 11 use.
			medalManager.AddMedalAward(
				3,
				new MedalInfo(
					3,
					LocalizationManager.Instance.Value("medal_cannonfodder"),
					LocalizationManager.Instance.Value("medaldesc_cannonfodder"),
					string.Empty,
					string.Empty
				),

				new EventFilter(song3CannonFodderFilter)
			);

			// Wipeout appears only in songs 3 and 12, both with this key pair.
			medalManager.AddMedalAward(
				3,
				new MedalInfo(
					4,
					LocalizationManager.Instance.Value("medal_wipeout"),
					LocalizationManager.Instance.Value("medaldesc_wipeout"),
					string.Empty,
					string.Empty
				),

				new EventFilter(song3WipeoutFilter)
			);

			// Registered under the jackpot4 description key.
			medalManager.AddMedalAward(
				3,
				new MedalInfo(
					5,
					LocalizationManager.Instance.Value("medal_jackpot"),
					LocalizationManager.Instance.Value("medaldesc_jackpot4"),
					string.Empty,
					string.Empty
				),

				new EventFilter(song3JackpotFilter)
			);
		#endregion

		#region Song 4 Medals
		// Song 4 block begins with the shared first medal.
		medalManager.AddMedalAward(
			4,
			new MedalInfo(
			1,
			LocalizationManager.Instance.Value("medal_alienace"),
			LocalizationManager.Instance.Value("medaldesc_alienace"),
			string.Empty,
			string.Empty
			),

			new EventFilter(song4AlienAceFilter)
		);

		// Pairs song 4's filter, with a limit of 110, with description key medaldesc_speedstar3.
		medalManager.AddMedalAward(
				4,
				new MedalInfo(
				2,
				LocalizationManager.Instance.Value("medal_speedstar"),
				LocalizationManager.Instance.Value("medaldesc_speedstar3"),
					string.Empty,
					string.Empty
					),

				new EventFilter(song4SpeedStarFilter)
			);

			// The only registration of the flip dodge medal.
			medalManager.AddMedalAward(
				4,
				new MedalInfo(
					3,
					LocalizationManager.Instance.Value("medal_flippedout"),
					LocalizationManager.Instance.Value("medaldesc_flippedout"),
					string.Empty,
					string.Empty
				),

				new EventFilter(song4FlippedOutFilter)
			);

			// In control is medal 4 both here and in song 10.
			medalManager.AddMedalAward(
				4,
				new MedalInfo(
					4,
					LocalizationManager.Instance.Value("medal_incontrol"),
					LocalizationManager.Instance.Value("medaldesc_incontrol"),
					string.Empty,
					string.Empty
				),

				new EventFilter(song4InControlFilter)
			);

			// Surge dancer is medal 5 here and in song 11, but medal 5 in song 7 as well, with the
			// same keys in all three.
			medalManager.AddMedalAward(
				4,
				new MedalInfo(
					5,
					LocalizationManager.Instance.Value("medal_surgedancer"),
					LocalizationManager.Instance.Value("medaldesc_surgedancer"),
					string.Empty,
					string.Empty
				),

				new EventFilter(song4SurgeDancerFilter)
			);
		#endregion
		#region Song 5 Medals
		// Song 5 block.
		medalManager.AddMedalAward(
			5,
			new MedalInfo(
			1,
			LocalizationManager.Instance.Value("medal_alienace"),
			LocalizationManager.Instance.Value("medaldesc_alienace"),
			string.Empty,
			string.Empty
			),

			new EventFilter(song5AlienAceFilter)
		);

		// Description key medaldesc_speedstar5.
		medalManager.AddMedalAward(
				5,
				new MedalInfo(
				2,
				LocalizationManager.Instance.Value("medal_speedstar"),
				LocalizationManager.Instance.Value("medaldesc_speedstar5"),
					string.Empty,
					string.Empty
					),

				new EventFilter(song5SpeedStarFilter)
			);

			// Unlike most medal descriptions, the ontheline description key carries a song suffix,
			// 5 here and 9 for song 9.
			medalManager.AddMedalAward(
				5,
				new MedalInfo(
					3,
					LocalizationManager.Instance.Value("medal_ontheline"),
					LocalizationManager.Instance.Value("medaldesc_ontheline5"),
					string.Empty,
					string.Empty
				),

				new EventFilter(song5OnTheLineFilter)
			);

			// Same hunter keys as songs 2 and 10.
			medalManager.AddMedalAward(
				5,
				new MedalInfo(
					4,
					LocalizationManager.Instance.Value("medal_thehunter"),
					LocalizationManager.Instance.Value("medaldesc_thehunter"),
					string.Empty,
					string.Empty
				),

				new EventFilter(song5TheHunterFilter)
			);

			// Multiplier keys are shared with song 7's medal 4.
			medalManager.AddMedalAward(
				5,
				new MedalInfo(
					5,
					LocalizationManager.Instance.Value("medal_multiplier"),
					LocalizationManager.Instance.Value("medaldesc_multiplier"),
					string.Empty,
					string.Empty
				),

				new EventFilter(song5MultiplierFilter)
			);
		#endregion

		#region Song 6 Medals
		// Song 6 block.
		medalManager.AddMedalAward(
			6,
			new MedalInfo(
			1,
			LocalizationManager.Instance.Value("medal_alienace"),
			LocalizationManager.Instance.Value("medaldesc_alienace"),
			string.Empty,
			string.Empty
			),

			new EventFilter(song6AlienAceFilter)
		);

		// Description key medaldesc_speedstar6.
		medalManager.AddMedalAward(
				6,
				new MedalInfo(
				2,
				LocalizationManager.Instance.Value("medal_speedstar"),
				LocalizationManager.Instance.Value("medaldesc_speedstar6"),
					string.Empty,
					string.Empty
					),

				new EventFilter(song6SpeedStarFilter)
			);

			// Score dash is medal 5 in song 2 but medal 3 here.
			medalManager.AddMedalAward(
				6,
				new MedalInfo(
					3,
					LocalizationManager.Instance.Value("medal_scoredash"),
					LocalizationManager.Instance.Value("medaldesc_scoredash"),
					string.Empty,
					string.Empty
				),

				new EventFilter(song6ScoreDashFilter)
			);

			// Sentient keys are shared with song 11's medal 3.
			medalManager.AddMedalAward(
				6,
				new MedalInfo(
					4,
					LocalizationManager.Instance.Value("medal_sentient"),
					LocalizationManager.Instance.Value("medaldesc_sentient"),
					string.Empty,
					string.Empty
				),

				new EventFilter(song6SentientFilter)
			);

			// The avoider medal is registered only for song 6.
			medalManager.AddMedalAward(
				6,
				new MedalInfo(
					5,
					LocalizationManager.Instance.Value("medal_avoider"),
					LocalizationManager.Instance.Value("medaldesc_avoider"),
					string.Empty,
					string.Empty
				),

				new EventFilter(song6AvoiderFilter)
			);
		#endregion
		#region Song 7 Medals
		// Song 7 block.
		medalManager.AddMedalAward(
			7,
			new MedalInfo(
			1,
			LocalizationManager.Instance.Value("medal_alienace"),
			LocalizationManager.Instance.Value("medaldesc_alienace"),
			string.Empty,
			string.Empty
			),

			new EventFilter(song7AlienAceFilter)
		);

		// Description key medaldesc_speedstar7.
		medalManager.AddMedalAward(
				7,
				new MedalInfo(
				2,
				LocalizationManager.Instance.Value("medal_speedstar"),
				LocalizationManager.Instance.Value("medaldesc_speedstar7"),
					string.Empty,
					string.Empty
					),

				new EventFilter(song7SpeedStarFilter)
			);

			// Wraps the argument-free mine filter; detonator appears in no other song.
			medalManager.AddMedalAward(
				7,
				new MedalInfo(
					3,
					LocalizationManager.Instance.Value("medal_detonator"),
					LocalizationManager.Instance.Value("medaldesc_detonator"),
					string.Empty,
					string.Empty
				),

				new EventFilter(song7DetonatorFilter)
			);

			// Same key pair as song 5's medal 5, but registered here as id 4.
			medalManager.AddMedalAward(
				7,
				new MedalInfo(
					4,
					LocalizationManager.Instance.Value("medal_multiplier"),
					LocalizationManager.Instance.Value("medaldesc_multiplier"),
					string.Empty,
					string.Empty
				),

				new EventFilter(song7MultiplierFilter)
			);

			// Surge dancer again, using the same keys as songs 4 and 11.
			medalManager.AddMedalAward(
				7,
				new MedalInfo(
					5,
					LocalizationManager.Instance.Value("medal_surgedancer"),
					LocalizationManager.Instance.Value("medaldesc_surgedancer"),
					string.Empty,
					string.Empty
				),

				new EventFilter(song7SurgeDancerFilter)
			);
		#endregion

		#region Song 8 Medals
		// Song 8 block.
		medalManager.AddMedalAward(
			8,
			new MedalInfo(
			1,
			LocalizationManager.Instance.Value("medal_alienace"),
			LocalizationManager.Instance.Value("medaldesc_alienace"),
			string.Empty,
			string.Empty
			),

			new EventFilter(song8AlienAceFilter)
		);

		// Description key medaldesc_speedstar8.
		medalManager.AddMedalAward(
				8,
				new MedalInfo(
				2,
				LocalizationManager.Instance.Value("medal_speedstar"),
				LocalizationManager.Instance.Value("medaldesc_speedstar8"),
					string.Empty,
					string.Empty
					),

				new EventFilter(song8SpeedStarFilter)
			);

			// Takedown uses a song-specific description key, takedown8, alongside the shared name
			// key.
			medalManager.AddMedalAward(
				8,
				new MedalInfo(
					3,
					LocalizationManager.Instance.Value("medal_takedown"),
					LocalizationManager.Instance.Value("medaldesc_takedown8"),
					string.Empty,
					string.Empty
				),

				new EventFilter(song8TakedownFilter)
			);

			// Cannon fodder is id 4 here, id 3 in song 3 and id 4 in song 11.
			medalManager.AddMedalAward(
				8,
				new MedalInfo(
					4,
					LocalizationManager.Instance.Value("medal_cannonfodder"),
					LocalizationManager.Instance.Value("medaldesc_cannonfodder"),
					string.Empty,
					string.Empty
				),

				new EventFilter(song8CannonFodderFilter)
			);

			// The sentry medal exists only for song 8, backed by the zero-contact plasma bolt
			// filter.
			medalManager.AddMedalAward(
				8,
				new MedalInfo(
					5,
					LocalizationManager.Instance.Value("medal_sentry"),
					LocalizationManager.Instance.Value("medaldesc_sentry"),
					string.Empty,
					string.Empty
				),

				new EventFilter(song8SentryFilter)
			);
		#endregion

		#region Song 9 Medals
		// Song 9 block.
		medalManager.AddMedalAward(
			9,
			new MedalInfo(
			1,
			LocalizationManager.Instance.Value("medal_alienace"),
			LocalizationManager.Instance.Value("medaldesc_alienace"),
			string.Empty,
			string.Empty
			),

			new EventFilter(song9AlienAceFilter)
		);

		// Description key medaldesc_speedstar9.
		medalManager.AddMedalAward(
				9,
				new MedalInfo(
				2,
				LocalizationManager.Instance.Value("medal_speedstar"),
				LocalizationManager.Instance.Value("medaldesc_speedstar9"),
					string.Empty,
					string.Empty
					),

				new EventFilter(song9SpeedStarFilter)
			);

			// Second registration of the on-the-line medal, this time with the 1 and 2 filter.
			medalManager.AddMedalAward(
				9,
				new MedalInfo(
					3,
					LocalizationManager.Instance.Value("medal_ontheline"),
					LocalizationManager.Instance.Value("medaldesc_ontheline9"),
					string.Empty,
					string.Empty
				),

				new EventFilter(song9OnTheLineFilter)
			);

			// Speed kill uses a per-song description key, speedkill9, as song 1 uses speedkill1.
			medalManager.AddMedalAward(
				9,
				new MedalInfo(
					4,
					LocalizationManager.Instance.Value("medal_speedkill"),
					LocalizationManager.Instance.Value("medaldesc_speedkill9"),
					string.Empty,
					string.Empty
				),

				new EventFilter(song9SpeedKillFilter)
			);

			// Jackpot description key for song 9 is medaldesc_jackpot9.
			medalManager.AddMedalAward(
				9,
				new MedalInfo(
					5,
					LocalizationManager.Instance.Value("medal_jackpot"),
					LocalizationManager.Instance.Value("medaldesc_jackpot9"),
					string.Empty,
					string.Empty
				),

				new EventFilter(song9JackpotFilter)
			);
		#endregion

		#region Song 10 Medals

		// Song 10 block.
		medalManager.AddMedalAward(
			10,
			new MedalInfo(
			1,
			LocalizationManager.Instance.Value("medal_alienace"),
			LocalizationManager.Instance.Value("medaldesc_alienace"),
			string.Empty,
			string.Empty
			),

			new EventFilter(song10AlienAceFilter)
		);

		// Description key medaldesc_speedstar10.
		medalManager.AddMedalAward(
				10,
				new MedalInfo(
				2,
				LocalizationManager.Instance.Value("medal_speedstar"),
				LocalizationManager.Instance.Value("medaldesc_speedstar10"),
					string.Empty,
					string.Empty
					),

				new EventFilter(song10SpeedStarFilter)
			);

			// Mind the way is registered only for songs 10 and 12, as medal 3 both times.
			medalManager.AddMedalAward(
				10,
				new MedalInfo(
					3,
					LocalizationManager.Instance.Value("medal_mindtheway"),
					LocalizationManager.Instance.Value("medaldesc_mindtheway"),
					string.Empty,
					string.Empty
				),

				new EventFilter(song10MindTheWayFilter)
			);

			// Same in-control keys as song 4.
			medalManager.AddMedalAward(
				10,
				new MedalInfo(
					4,
					LocalizationManager.Instance.Value("medal_incontrol"),
					LocalizationManager.Instance.Value("medaldesc_incontrol"),
					string.Empty,
					string.Empty
				),

				new EventFilter(song10InControlFilter)
			);

			// Third use of the hunter keys, here as the final medal of the song.
			medalManager.AddMedalAward(
				10,
				new MedalInfo(
					5,
					LocalizationManager.Instance.Value("medal_thehunter"),
					LocalizationManager.Instance.Value("medaldesc_thehunter"),
					string.Empty,
					string.Empty
				),

				new EventFilter(song10TheHunterFilter)
			);
		#endregion

		#region Song 11 Medals

		// Song 11 block.
		medalManager.AddMedalAward(
			11,
			new MedalInfo(
			1,
			LocalizationManager.Instance.Value("medal_alienace"),
			LocalizationManager.Instance.Value("medaldesc_alienace"),
			string.Empty,
			string.Empty
			),

			new EventFilter(song11AlienAceFilter)
		);

		// Description key medaldesc_speedstar11.
		medalManager.AddMedalAward(
				11,
				new MedalInfo(
				2,
				LocalizationManager.Instance.Value("medal_speedstar"),
				LocalizationManager.Instance.Value("medaldesc_speedstar11"),
					string.Empty,
					string.Empty
					),

				new EventFilter(song11SpeedStarFilter)
			);

			// Wraps song 11's exact-count sentient filter under the shared sentient keys.
			medalManager.AddMedalAward(
				11,
				new MedalInfo(
					3,
					LocalizationManager.Instance.Value("medal_sentient"),
					LocalizationManager.Instance.Value("medaldesc_sentient"),
					string.Empty,
					string.Empty
				),

				new EventFilter(song11SentientFilter)
			);

			// Wraps the cannon filter with a target of 4 under the shared cannon keys.
			medalManager.AddMedalAward(
				11,
				new MedalInfo(
					4,
					LocalizationManager.Instance.Value("medal_cannonfodder"),
					LocalizationManager.Instance.Value("medaldesc_cannonfodder"),
					string.Empty,
					string.Empty
				),

				new EventFilter(song11CannonFodderFilter)
			);

			// Surge dancer's third and last registration.
			medalManager.AddMedalAward(
				11,
				new MedalInfo(
					5,
					LocalizationManager.Instance.Value("medal_surgedancer"),
					LocalizationManager.Instance.Value("medaldesc_surgedancer"),
					string.Empty,
					string.Empty
				),

				new EventFilter(song11SurgeDancerFilter)
			);
		#endregion

		#region Song 12 Medals

		// Song 12 block, the last one. After it, all sixty (song, id) pairs have been added.
		medalManager.AddMedalAward(
			12,
			new MedalInfo(
			1,
			LocalizationManager.Instance.Value("medal_alienace"),
			LocalizationManager.Instance.Value("medaldesc_alienace"),
			string.Empty,
			string.Empty
			),

			new EventFilter(song12AlienAceFilter)
		);

		// Description key medaldesc_speedstar12, paired with the 330 limit.
		medalManager.AddMedalAward(
				12,
				new MedalInfo(
				2,
				LocalizationManager.Instance.Value("medal_speedstar"),
				LocalizationManager.Instance.Value("medaldesc_speedstar12"),
					string.Empty,
					string.Empty
					),

				new EventFilter(song12SpeedStarFilter)
			);

			// Second mind-the-way registration, with the same spike mine count as song 10.
			medalManager.AddMedalAward(
				12,
				new MedalInfo(
					3,
					LocalizationManager.Instance.Value("medal_mindtheway"),
					LocalizationManager.Instance.Value("medaldesc_mindtheway"),
					string.Empty,
					string.Empty
				),

				new EventFilter(song12MindTheWayFilter)
			);

			// Second wipeout registration, as medal 4 rather than medal 4's counterpart in song 3,
			// which is also id 4.
			medalManager.AddMedalAward(
				12,
				new MedalInfo(
					4,
					LocalizationManager.Instance.Value("medal_wipeout"),
					LocalizationManager.Instance.Value("medaldesc_wipeout"),
					string.Empty,
					string.Empty
				),

				new EventFilter(song12WipeoutFilter)
			);

			// Final registration. The jackpot description key carries the suffix 12, matching this
			// song's 30000 target filter.
			medalManager.AddMedalAward(
				12,
				new MedalInfo(
					5,
					LocalizationManager.Instance.Value("medal_jackpot"),
					LocalizationManager.Instance.Value("medaldesc_jackpot12"),
					string.Empty,
					string.Empty
				),

				new EventFilter(song12JackpotFilter)
			);
		#endregion
		}
	}
