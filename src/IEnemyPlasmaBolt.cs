/// <summary>
/// An enemy shot; SentinelHitAmount is the damage it does to the player's ship.
/// </summary>
public interface IEnemyPlasmaBolt
{
    int SentinelHitAmount { get; }
}
