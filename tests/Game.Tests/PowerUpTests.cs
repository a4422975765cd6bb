using System.Collections.Generic;
using System.Linq;
using HSGlobals;
using UnityEngine;
using Xunit;
using PowerUpType = HSGlobals.GameGlobals.PowerUpTypes;

// Power-ups and powerdroids in the level scenes, through the start's level setups: pickups and droids made from the
// scene's own templates as the drops and formations make them, collected by the ship's touch.
public class PowerUpTests
{
    /// A pickup from the manager's template, floating up from where it drops (as PowerUpManager drops them).
    static GameObject Drop(GameObject template, Vector3 at)
    {
        GameObject powerUp = (GameObject)Object.Instantiate(template, at, Quaternion.identity);
        powerUp.GetComponent<IPowerUpBehaviour>().Animate();
        return powerUp;
    }

    static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
            UnityHost.Step();
    }

    [Fact]
    public void EnergyPickupTouchedByTheShipRefillsEnergy()
    {
        LevelSupport.StartLevel(2);
        TestSupport.Player.CurrentEnergy = 3;
        GameObject pickup = Drop(PowerUpManager.instance.PowerUpEnergy, LevelSupport.Ship.transform.position + new Vector3(60f, 0f));

        Program.RunCommand("hold RightArrow 1");

        Assert.True(pickup == null);
        Assert.Equal(10, TestSupport.Player.CurrentEnergy);
    }

    [Fact]
    public void PickupEffectsByType()
    {
        LevelSupport.StartLevel(4);
        GameObject ship = LevelSupport.Ship;
        PowerUpManager manager = PowerUpManager.instance;

        Drop(manager.PowerUpInvincible, ship.transform.position);
        Frames(3);
        Assert.True(ship.GetComponent<_2dxFX_PlasmaRainbow>().enabled);
        GameObject shot = new GameObject("Shot");
        shot.AddComponent<CauseSentinelDamage>();
        shot.AddComponent<BoxCollider2D>().isTrigger = true;
        shot.transform.position = ship.transform.position;
        Frames(3);
        Assert.Equal(10, TestSupport.Player.CurrentEnergy);
        Object.Destroy(shot);

        Drop(manager.PowerUpMultiplier, ship.transform.position);
        Frames(3);
        Assert.Equal(Multiplier.MaximumLevel, TestSupport.Player.CurrentMultiplier.MultiplierLevel);

        int score = TestSupport.Player.CurrentScore;
        Drop(manager.PowerUpScore, ship.transform.position);
        Frames(3);
        Assert.Contains(TestSupport.Player.CurrentScore - score, new[] { 25, 50, 100, 200, 500 });
    }

    /// A powerdroid of the type from the scene's template, just ahead of the ship, collected by the ship's touch.
    static void CollectPowerdroid(GameGlobals.PowerdroidTypes type)
    {
        GameObject ship = LevelSupport.Ship;
        Transform templates = ship.GetComponent<SentinelRender>().PowerdroidBuddy.transform.parent;
        Powerdroid droid = Object.Instantiate(templates.Find("Powerdroid").GetComponent<Powerdroid>());
        droid.PowerdroidType = type;
        droid.transform.position = ship.transform.position + new Vector3(40f, 0f);
        Frames(10);
        Assert.True(droid == null);
        Assert.True(SentinelRender.instance.IsAttached(type));
    }

    [Fact]
    public void PlasmaRiflePowerdroidCollectedFiresAtATarget()
    {
        LevelSupport.StartLevel(2);
        GameObject ship = LevelSupport.Ship;
        CollectPowerdroid(GameGlobals.PowerdroidTypes.PlasmaRifle);
        GameObject.FindGameObjectWithTag("PowerdroidAttachment").GetComponent<PowerdroidAttachment>().AttachDuration = 2f;

        Armour target = LevelSupport.Targets()[0];
        Program.RunCommand("hold Space 0.1");
        for (int i = 0; i < 90 && !target.destroyed; i++)
            UnityHost.Step();
        // The bolt arcs ahead onto the first target while the ship is still short of it.
        Assert.True(target.destroyed);
        Assert.True(ship.transform.position.x < target.transform.position.x - 30f);

        // The rifle leaves after its time (shortened here from 15 s).
        UnityHost.RunSeconds(1.2f);
        Assert.False(SentinelRender.instance.HasPowerdroidAttachments());
    }

    /// The arc streamer's 20 shots last 1 s each, then detonate back into its pool: 4 s on, shots are used again, the
    /// newest where the streamer is now.
    [Fact]
    public void ArcStreamerPowerdroidCollectedKeepsFiring()
    {
        LevelSupport.StartLevel(2);
        CollectPowerdroid(GameGlobals.PowerdroidTypes.ArcStreamer);

        UnityHost.RunSeconds(4f);
        Vector3 streamer = Object.FindObjectOfType<ArcStreamer>().transform.position;
        Assert.Contains(Object.FindObjectsOfType<ArcStreamerLazer>(), s => Vector3.Distance(s.transform.position, streamer) < 5f);
    }

    /// Attached without the fire button: each droid's own weapon hits a target, the beam, mace and buddy (whose fire
    /// starts after 1.5 s, onto the second target) ahead of the ship; the arc streamer's trail where the ship passes,
    /// with the ship's touch destroying a two-hit target of level 5.
    [Theory]
    [InlineData(GameGlobals.PowerdroidTypes.DualBeam, 2, 0, true)]
    [InlineData(GameGlobals.PowerdroidTypes.AstroMace, 2, 0, true)]
    [InlineData(GameGlobals.PowerdroidTypes.Buddy, 2, 1, true)]
    [InlineData(GameGlobals.PowerdroidTypes.ArcStreamer, 5, 0, false)]
    public void AttachedWeaponsHitTargets(GameGlobals.PowerdroidTypes type, int level, int index, bool ahead)
    {
        LevelSupport.StartLevel(level);
        GameObject ship = LevelSupport.Ship;
        Armour target = LevelSupport.Targets()[index];
        SentinelRender.instance.AttachPowerdroid(type);

        for (int i = 0; i < 180 && !target.destroyed; i++)
            UnityHost.Step();

        Assert.True(target.destroyed);
        Assert.Equal(ahead, ship.transform.position.x < target.transform.position.x - 27f);
    }

    [Fact]
    public void DropsFromTheLevelListFollowTheLevel()
    {
        LevelSupport.StartLevel(1);
        PowerUpManager manager = PowerUpManager.instance;
        manager.PowerUpChance = 1; // every drop from the level's list
        manager.PowerUpRate = -1f; // no wait between drops
        Dictionary<int, PowerUpType[]> lists = new Dictionary<int, PowerUpType[]> {
            { 1, new PowerUpType[0] },
            { 2, new[] { PowerUpType.Energy, PowerUpType.Multiplier } },
            { 3, new[] { PowerUpType.Energy, PowerUpType.Invincible, PowerUpType.Multiplier } },
            { 4, new[] { PowerUpType.Energy, PowerUpType.Invincible, PowerUpType.Multiplier, PowerUpType.SmartBomb } },
        };
        GameObject source = new GameObject();
        source.transform.position = new Vector3(0f, -60f);
        foreach (KeyValuePair<int, PowerUpType[]> level in lists)
        {
            TestSupport.Player.CurrentLevel = level.Key;
            Assert.Equal(level.Value, DroppedTypes(manager, source));
        }

        // Otherwise half the drops are a plain pickup: score, or energy and invincibility when energy is low.
        manager.PowerUpChance = int.MaxValue;
        Assert.Equal(new[] { PowerUpType.Score }, DroppedTypes(manager, source));
        TestSupport.Player.CurrentEnergy = 3;
        Assert.Equal(new[] { PowerUpType.Energy, PowerUpType.Invincible }, DroppedTypes(manager, source));
    }

    /// The kinds of pickup that forty drops make, the pickups then cleared away.
    static IEnumerable<PowerUpType> DroppedTypes(PowerUpManager manager, GameObject source)
    {
        for (int i = 0; i < 40; i++)
            manager.DropPowerUp(source);
        PowerUp[] dropped = Object.FindObjectsOfType<PowerUp>();
        foreach (PowerUp p in dropped)
            Object.Destroy(p.gameObject);
        UnityHost.Step();
        return dropped.Select(p => p.PowerUpType).Distinct().OrderBy(t => t).ToArray();
    }
}
