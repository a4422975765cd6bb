/// <summary>
/// The five medal slots of a level, 0-based (MedalInfo.MedalIndex is this value + 1).
/// </summary>
public enum Medal
{
	Bronze = 0,
	Silver,
	Gold,
	Platinum,
	Diamond,
	MedalCount
}
