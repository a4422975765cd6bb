/// <summary>
/// Plain container for four integer bonus amounts: Level, Formation, Time and Skill.
/// </summary>
public class LevelBonuses
{
	public LevelBonuses(){}
	public int Level { get; set; }
	public int Formation { get; set; }
	public int Time { get; set; }
	public int Skill { get; set; }
}
