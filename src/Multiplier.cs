/*
 * Tracks a score multiplier level from 0 to 5 whose value is 2 raised to the level, so 32 at most.
 * TargetDestroyed counts hits toward the next level and restarts a drain timer measured with
 * Time.time. The drain time for the current level decides when HasMultiplierTimeElapsed turns true
 * and what DrainPercentage reports.
 */
using UnityEngine;
using System.Collections.Generic;
using HSGlobals;
[System.Serializable]
public class Multiplier {

	// Static
	public const int MaximumLevel = 5;
	
	// Fields
	private int _currentLevel;
	private int _targetHitCount;
	private float _lastMultiplierTime;
	
	/// <summary>
	/// Indexed by current level: 1 hit lifts level 0 to 1, then 3, 4, 6 and 10 hits for each next
	/// level. Drain times are indexed by level minus 1.
	/// </summary>
	private List<int> _levelTargetCounts = new List<int>() { 1, 3, 4, 6, 10 };
    private List<float> _levelDrainTime = new List<float>() { 3.5f, 3.0f, 2.5f, 2.0f, 2.0f };
	
	// Constructors
	public Multiplier() {
		_currentLevel = 0;
		_targetHitCount = 0;
		_lastMultiplierTime = 0.0f;
	}
	
	// Properties
	public float DrainPercentage {
		get {
			if (_currentLevel == 0) {
				return(100.0f);
			}
            // Example: at level 2, 1.5 s after the last hit gives 1.5 / 3.0 × 100 = 50; values
            // above 100 are not clamped.
            return (((Time.time - _lastMultiplierTime) / _levelDrainTime[_currentLevel-1])*100);
		}
	}

	public bool HasMultiplierTimeElapsed {
		get {
			if (_currentLevel == 0) {
				return(false);
			}
			
			if ( _lastMultiplierTime == 0.0f) {
				return(false);
			}
			
			if ( (Time.time - _lastMultiplierTime) > _levelDrainTime[_currentLevel-1]) {
				return(true);
			}
			
			return(false);
		}
	}
	
	public int MultiplierLevel {
		get {
			return(_currentLevel);	
		}
	}
	
	public int MultiplierValue {
		get {
			return ( (int)Mathf.Pow(2, _currentLevel) );
		}
	}
	
	// Public member methods
	public int MultiplyScore(int score) {
		return(score * MultiplierValue);	
	}
	
	/// <summary>
	/// Only the level is cleared; the hit count and timestamp are left as they are.
	/// </summary>
	public void Reset() {
		_currentLevel = 0;	
	}

	/// <summary>
	/// Sets to max. Used for replays so that when rewind happens the bonus value is available.
	/// </summary>
	public void SetMax()
	{
		_currentLevel = MaximumLevel;
		_lastMultiplierTime = Time.time;
	}
	
	public void TargetDestroyed(int hitCount = 1) {
		_lastMultiplierTime = Time.time;
		
		// The timer above is refreshed even at level 5, so hits keep a maxed multiplier from
		// draining.
		if (_currentLevel < MaximumLevel) {
			// Only increase the multiplier if NOT already
			// at maximum level.
			_targetHitCount += hitCount;
			
			if (_targetHitCount >= _levelTargetCounts[_currentLevel]) {
			
				// Level increased (to a max of 5)...
				_currentLevel++;
				_targetHitCount = 0;
                 GameGlobals.gameEvent.SendMultiplierEvent(_currentLevel);

			}
		}
	}

	public void DecreaseLevel()
	{
		if(_currentLevel == 0)
			return;
        _currentLevel--;
        _lastMultiplierTime = Time.time;
        _targetHitCount = 0;
	}
}
