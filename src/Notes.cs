/// <summary>
/// Holds design notes as private verbatim string fields rather than code. They describe how
/// formation patterns, formations, enemy rosters and an attack director relate, and how a formation
/// moves between points inside the world bounds a limited number of times before leaving the scene.
/// They also cover how weapon mounts and weapons divide their work, and how duration-based speeds
/// become units per second over a 1200-unit level width, for example 1200 / 15 = 80 units/s. The
/// layers note is empty.
/// </summary>
public class Notes
{
	private string swift_formations = @"
		FormPattern: set of points that make up an arragement of enemey craft
		
		Formation: holds a set of FormPatterns that will be chosen from when the formations
		is required to form a new pattern
		control the movement of the formations

		FormationSet1: extends formations and adds patterns

		World: Creates a formation

		LevelFormationList: contains an entry for each level. The data determines which formations can be used for each level
		(multiple formations can be used) - and which enemies should be used in each formation
	";

	private string unity_layers = @"
	";

	private string unity_speeds = @"
		the ios code often uses durations for speed - this is based on a standard level width of 1200.
		eg Snail speed takes 15 seconds to traverse 1200 units of distance - converting to a speed value
		should be as simple as dividing the distance by the time

		case Snail = 15				1200/15 = 80 units/s
		case Crawling = 12			1200/12 = 100 units/s
		case Slow = 10				1200/10 = 120 units/s
		case MediumSlow = 9			1200/9  = 133 units/s
		case Medium = 8				1200/8  = 150 units/s
		case Fast = 7				1200/7  = 171 units/s
		case Rapid = 6				1200/6  = 200 units/s
		case Hyper = 5.5			1200/5.5 = 218 units/s
		case Rocket = 3.5			1200/3.5 = 342 units/s
	";

	private string unity_formations = @"
		FormationPattern - set of nodes that control how enemy ships will be arragned
		Formation - has a set of FormationPatterns to choose from
		EnemyRoster - has a set of enemys that can be used 
		AttackDirector -  EnemyRoster, Formation
	";

	private string unity_formation_movement = @"
		Formation chooses a point within the world bounds and moves to it. There a maximum number of these moves a formation can make
		before being moved out of the scene.
	";

	private string unity_shipweapons = @"
		weapon mount component -> looks for child objects supports weapons
		weapon component -> generates some form of missle/beam

	";
};
