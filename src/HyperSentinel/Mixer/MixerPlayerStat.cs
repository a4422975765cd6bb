/*
 * Holds per-player spawn, hit and defence counts plus name-tag text as settable properties.
 * ClearStats zeroes the three counts but leaves NameTagText unchanged.
 */
using UnityEngine;

namespace HyperSentinel.Mixer
{
	public class MixerPlayerStat
	{

		#region Public Properties

		public int SpawnCount { get; set; }

		public int HitCount { get; set; }

		public int DefenceCount { get; set; }

		public string NameTagText { get; set; }

		#endregion

		#region Life Cycle Methods


		public MixerPlayerStat()
		{
		}
		public void ClearStats()
		{
			SpawnCount = 0;

			HitCount = 0;

			DefenceCount = 0;
		}

		#endregion
	}
}
