/// <summary>
/// What an enemy-destroyed, speed-kill or player-contact event was about. Any matches every type in
/// the medal checks. Aliennoid and Metorite are spelt as the callers write them.
/// </summary>
public enum EntityType
{
	Any,
	Aliennoid,
	Armoured,
	BattleOrb,
	BlasterControl,
	BlasteraxControl,
	CausesClass,
	DualCannon,
	EnemyFire,
	EnemyPlasmaBolt,
	EnemyShip,
	EnergizerControl,
	EnergizerShell,
	EnergyShield,
	GroundCannon,
	Horde,
	Hunter,
	MechoidControl,
	Metorite,
	NoDodgeClass,
	PythargControl,
	PythargSegment,
	Rocket,
	Sauceroid,
	ScorePickup,
	Sentient,
	Sentry,
	Solid,
	Spider,
	SpikeMine,
	SpirokControl,
	TrianoidControl,
	ViperBody,
	ViperShell
}
