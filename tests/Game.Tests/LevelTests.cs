/*
 * Plays level 1 from LevelSupport.StartLevel and checks the rules of the targets phase. It covers
 * bolts fired by holding Space, the score each kill earns under the multiplier, the ship's energy
 * and its moments of immunity, and the world's horizontal wrap and vertical limits. Score,
 * multiplier and energy are read live from the current player, so each assert sees the state after
 * the frames already stepped.
 */
using System.Linq;
using HSGlobals;
using UnityEngine;
using Xunit;
using static LevelSupport;
using State = GameplayManager.GameplayState;

// The level scenes through the start's own level setup and typed commands, then the rules of the targets phase.
public class LevelTests
{
    static int Score { get { return TestSupport.Player.CurrentScore; } }
    static int Multiplier { get { return TestSupport.Player.CurrentMultiplier.MultiplierLevel; } }

    static int Energy { get { return TestSupport.Player.CurrentEnergy; } }

    /// Something that damages the ship (CauseSentinelDamage, a trigger) moved onto it for a frame, then away.
    static void HitShip(GameObject shot)
    {
        // Half a twentieth of a second on the ship lets a physics step report the trigger overlap.
        // Moving the shot to y 5000 ends the contact, so the next call begins a new hit rather
        // than continuing the old one.
        shot.transform.position = Ship.transform.position;
        UnityHost.RunSeconds(0.05f);
        shot.transform.position = new Vector3(0f, 5000f);
        UnityHost.RunSeconds(0.05f);
    }

    [Fact]
    public void ShipsBoltsDestroyLevel1TargetsUntilBossIntro()
    {
        StartLevel(1);
        Assert.Equal("Level01", UnityEngine.SceneManagement.SceneManager.ActiveSceneName);
        // Targets() lists only undestroyed targets, so index 0 is captured now, before any fire.
        Armour first = Targets()[0];
        // One second of fire is expected to destroy that first target and leave three, with the
        // ship more than 20 units to the target's left and the state still Targets.
        Program.RunCommand("hold Space 1");
        Assert.True(first.destroyed);
        Assert.True(Ship.transform.position.x < first.transform.position.x - 20f);
        Assert.Equal(3, Targets().Length);
        Assert.Equal(State.Targets, State());

        // Five more seconds clear the other three; with none left the state moves on to BossIntro.
        Program.RunCommand("hold Space 5");
        Assert.Empty(Targets());
        Assert.Equal(State.BossIntro, State());
    }

    [Fact]
    public void DestroyedTargetsScoreByTheMultiplierAndDropTheCount()
    {
        StartLevel(1);
        Object.Destroy(PowerUpManager.instance); // no pickups dropped, whose score the ship could collect
        Object.Destroy(SurgeManager.instance); // no surge hordes, whose ramming the ship would score
        Armour[] targets = Targets();
        Assert.Equal(4, TargetHandler.instance.TargetsRemaining);
        Assert.Equal(0, Score);

        // One point of damage is expected to destroy a target, and the stepped frame lets its
        // score, the count and the GroundExplosion clone appear.
        targets[0].TakeDamage(1);
        UnityHost.Step();
        Assert.True(targets[0].destroyed);
        Assert.Equal(250, Score);
        Assert.Equal(1, Multiplier);
        Assert.Equal(3, TargetHandler.instance.TargetsRemaining);
        Assert.NotNull(GameObject.Find("GroundExplosion(Clone)"));
        // A further hit on a destroyed target leaves the count at 3, so a target is counted only
        // once.
        targets[0].TakeDamage(1);
        Assert.Equal(3, TargetHandler.instance.TargetsRemaining);

        // A second kill straight after the first scores 500 rather than 250: 250 + 500 = 750.
        targets[1].TakeDamage(1);
        UnityHost.Step();
        Assert.Equal(250 + 2 * 250, Score);
        Assert.Equal(2, TargetHandler.instance.TargetsRemaining);

        // Four seconds without a kill let the multiplier lapse to 0, so the third kill earns a
        // plain 250: 750 + 250 = 1000.
        UnityHost.RunSeconds(4f);
        Assert.Equal(0, Multiplier);
        targets[2].TakeDamage(1);
        UnityHost.Step();
        Assert.Equal(750 + 250, Score);
        Assert.Equal(State.Targets, State());
        targets[3].TakeDamage(1);
        UnityHost.Step();
        Assert.Equal(0, TargetHandler.instance.TargetsRemaining);
        Assert.Equal(State.BossIntro, State());
    }

    [Fact]
    public void ShipLosesEnergyWhenHitExceptJustAfterAHitOrWhileFlipping()
    {
        StartLevel(1);
        GameObject shot = new GameObject("Shot");
        shot.AddComponent<CauseSentinelDamage>();
        shot.AddComponent<BoxCollider2D>().isTrigger = true;
        // A new level starts with 10 energy.
        Assert.Equal(10, Energy);
        HitShip(shot);
        Assert.Equal(9, Energy);
        // A hit about 0.1 s after the last one takes nothing; after 0.4 s more the next hit
        // counts, 9 to 8.
        HitShip(shot);
        Assert.Equal(9, Energy);
        UnityHost.RunSeconds(0.4f);
        HitShip(shot);
        Assert.Equal(8, Energy);

        UnityHost.RunSeconds(0.4f);
        // One LeftArrow tap starts a flip; a hit during it takes nothing, and once the flip ends a
        // second later a hit takes energy again.
        Program.RunCommand("LeftArrow");
        Assert.True(SentinelMotion.instance.IsFlipping);
        HitShip(shot);
        Assert.Equal(8, Energy);
        UnityHost.RunSeconds(1f);
        Assert.False(SentinelMotion.instance.IsFlipping);
        HitShip(shot);
        Assert.Equal(7, Energy);

        // Energy is set directly to 1 and 0.4 s clears the grace period, so the last hit empties
        // it and ends the game.
        TestSupport.Player.CurrentEnergy = 1;
        UnityHost.RunSeconds(0.4f);
        HitShip(shot);
        Assert.Equal(0, Energy);
        Assert.Equal(State.GameOver, State());
    }

    [Fact]
    public void ShipWrapsRoundTheWorldAndStaysWithinItsHeight()
    {
        StartLevel(1);
        GameWorld world = GameWorld.instance;
        // Placed 1 unit short of the right edge, the ship should be found within 20 units of the
        // left edge 0.1 s later, having wrapped round.
        Ship.transform.position = new Vector3(world.maxBounds.x - 1f, 0f);
        UnityHost.RunSeconds(0.1f);
        Assert.InRange(Ship.transform.position.x, world.minBounds.x, world.minBounds.x + 20f);

        // Holding up for 2 s and down for 3 s leaves the ship within 5 units of the top and bottom
        // bounds, so height is held rather than wrapped.
        Program.RunCommand("hold UpArrow 2");
        Assert.InRange(Ship.transform.position.y, world.maxBounds.y - 5f, world.maxBounds.y + 5f);
        Program.RunCommand("hold DownArrow 3");
        Assert.InRange(Ship.transform.position.y, world.minBounds.y - 5f, world.minBounds.y + 5f);

        Program.RunCommand("LeftArrow");
        Program.RunCommand("wait 1");
        Assert.Equal(SentinelMotion.Direction.Left, SentinelMotion.instance.CurrentDirection);
        float x = Ship.transform.position.x;
        // After turning left the ship's x falls, and near the left edge it wraps to within 20
        // units of the right edge.
        Program.RunCommand("wait 1");
        Assert.True(Ship.transform.position.x < x);
        Ship.transform.position = new Vector3(world.minBounds.x + 1f, 0f);
        UnityHost.RunSeconds(0.1f);
        Assert.InRange(Ship.transform.position.x, world.maxBounds.x - 20f, world.maxBounds.x);
    }
}
