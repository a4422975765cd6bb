/// <summary>
/// Converts level numbers 1 to 12 into two-character labels, e.g. 4 gives "2A" and 12 gives "5A";
/// any other number gives "0A". CurrentLevelName applies this to the current level of the player
/// whose number is HSGlobals.GameGlobals.PlayerNumber, read from PlayerSettingManager.
/// </summary>
public static class LevelMapper
{
    public static string CurrentLevelName {
        get { return LevelName(
            PlayerSettingManager.Instance.Player(HSGlobals.GameGlobals.PlayerNumber).CurrentLevel); }
    }

    public static string LevelName(int levelNumber)
    {
        string retVal = "0A"; // The only value we should get here is 1-12.
        switch (levelNumber)
        {
            case 1:  retVal = "1A"; break;
            case 2:  retVal = "1B"; break;
            case 3:  retVal = "1C"; break;
            case 4:  retVal = "2A"; break;
            case 5:  retVal = "2B"; break;
            case 6:  retVal = "2C"; break;
            case 7:  retVal = "3A"; break;
            case 8:  retVal = "3B"; break;
            case 9:  retVal = "3C"; break;
            case 10: retVal = "4A"; break;
            case 11: retVal = "4B"; break;
            case 12: retVal = "5A"; break;
        }

        return retVal;
    }
}
