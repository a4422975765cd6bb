/// <summary>
/// Describes a single local user: always player 1, with an empty display name, and the same as any
/// other user.
/// </summary>
public class PlatformUser
{
	public int playerNumber { get { return 1; } }

    public string GameDisplayName()
    {
        return string.Empty;
    }

    public bool SameUser(PlatformUser otherUser)
    {
        return true;
    }
}
