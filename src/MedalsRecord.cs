using System;

/// <summary>
/// Which medals are owned: one int per level, bit (medalIndex - 1) set for each medal won. The
/// storage is the array saved in PlayerSettings.MedalsRecordArray; SetStorage links to it, so
/// medals recorded here are saved with the settings.
/// </summary>
public class MedalsRecord
{
	int[] _storage = CreateStorage();

	public static int[] CreateStorage()
	{
		return new int[HyperSentinel.PlayerMissions.NUMBER_OF_ARCADE_LEVELS];
	}

	public void SetStorage( int[] storage )
	{
		_storage = storage;
	}

	public void ResetStorage()
	{
		Array.Clear( _storage, 0, _storage.Length );
	}

	/// <summary>
	/// Both numbers are 1-based. Levels or medals outside the storage are never owned.
	/// </summary>
	public bool MedalOwnedByIndex( int levelNumber, int medalIndex )
	{
		return IsInRange( levelNumber, medalIndex ) && (_storage[levelNumber - 1] & (1 << (medalIndex - 1))) != 0;
	}

	public void SetMedalOwnedByIndex( int levelNumber, int medalIndex )
	{
		if (IsInRange( levelNumber, medalIndex ))
		{
			_storage[levelNumber - 1] |= 1 << (medalIndex - 1);
		}
	}

	bool IsInRange( int levelNumber, int medalIndex )
	{
		return levelNumber >= 1 && levelNumber <= _storage.Length && medalIndex >= 1 && medalIndex <= HSGlobals.GameGlobals.Medals_Maximum;
	}
}
