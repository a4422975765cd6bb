/*
 * Keeps a host score that starts at 1000 alongside kill and dodge counts. Each recorded kill adds
 * one kill and takes 100 points, and each dodge adds one dodge and 50 points.
 */
using UnityEngine;

namespace HyperSentinel.Mixer
{
	public class MixerHostStat
	{

		#region Private Properties

		private const int DefaultScore = 1000;

		private const int KillScore = -100;

		private const int DodgeScore = 50;

		private int _score = DefaultScore;

		private int _kills;

		private int _dodges;
		#endregion

		#region Public Properties

		public int Score
		{
			get
			{
				return _score;
			}
		}

		public int Kills
		{
			get
			{
				return _kills;
			}
		}

		public int Dodges
		{
			get
			{
				return _dodges;
			}
		}
		#endregion

		#region Life Cycle Methods

		public MixerHostStat()
		{
			ClearStats();
		}
		#endregion

		/// <summary>
		/// Restores the starting state, and the constructor calls it so fresh and cleared instances
		/// match. The score has no lower bound: two kills and one dodge give 1000 - 200 + 50 = 850.
		/// </summary>
		public void ClearStats()
		{
			_score = DefaultScore;

			_kills = 0;

			_dodges = 0;
		}

		public void RecordEnemyKill()
		{
			_kills++;

			_score += KillScore;
		}

		public void RecordDodge()
		{
			_dodges++;

			_score += DodgeScore;
		}
	}
}
