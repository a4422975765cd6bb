/*
 * Each calculator computes its score once, in the constructor, and clamps it at zero.
 */
using UnityEngine;

namespace HyperSentinel.Mixer
{
	public class AttackerScoreCalc
	{
		private int _score;

		public int Score { get { return _score; } }

		public AttackerScoreCalc(int spawnCount, int hitCount)
		{
			// For example, 3 hits and 10 spawns give 15 - 10 = 5, while 1 hit and 10 spawns give
			// -5, which is clamped to 0.
			_score = hitCount * 5 - spawnCount;

			if (_score < 0)
			{
				_score = 0;
			}
		}
	}


	public class DefenderScoreCalc
	{
		private int _score;

		public int Score { get { return _score; } }

		public DefenderScoreCalc(int spawnCount, int defenceCount)
		{
			_score = defenceCount * 4 - spawnCount;

			if (_score < 0)
			{
				_score = 0;
			}
		}
	}
}
