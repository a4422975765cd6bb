/*
 * Serializable per-level counters that the constructor and Reset both set to zero, so an instance
 * can be zeroed again for reuse.
 */
using UnityEngine;

[System.Serializable]
public class LevelAggregates {

	public int FormationsDestroyed;
	public int EnemiesDodged;
    public int SpeedBoosts;
    public int NoOfTimesInRedHealth;

	public LevelAggregates() {
		Reset();
	}

	public void Reset() {
		FormationsDestroyed = 0;
		EnemiesDodged = 0;
        SpeedBoosts = 0;
        NoOfTimesInRedHealth = 0;
	}
}
