/*
 * Holds an achievement's identifiers and its set of required stage names; the constructor builds
 * the progress object, which registers itself back on the achievement.
 */
using System.Collections.Generic;

public class Achievement
{
	string _id;
	HashSet<string> _stages;

	public Achievement (string achID, string xboxID, string[] stages)
	{
		id = achID;
		this.xboxID = xboxID;
		this._stages = new HashSet<string>( stages );

		progress = new AchievementProgress( this );
	}

	public string id { get; set; }
	public string xboxID { get; set; }

	public HashSet<string> stages { get { return _stages; } }

	public AchievementProgress progress { get; set; }
}
