/*
 * Starts real levels and flies the ship by setting its position each frame, firing with Z held in
 * Shoot. Touch drops a copy of a level's template onto the ship, or at an offset ahead of it, and
 * runs two frames. Assertions compare score, energy, the multiplier and, inside a Recorder's using
 * block, the events sent. Score and energy are read live from TestSupport.Player, so a value saved
 * before an action gives the change that action caused.
 */
using System.Linq;
using GameEvent.Types;
using HSGlobals;
using UnityEngine;
using Xunit;
using static LevelSupport;
using static Scenes;

// The enemies in the air through the start's own level setups: a formation shot down by the ship's bolts, then the
// rules they rest on.
public class EnemiesTests
{
    static int Score { get { return TestSupport.Player.CurrentScore; } }

    /// Fire held, the ship kept level with the target and the given distance behind it, until it is gone (at most a
    /// second).
    static void Shoot(Component target, float behind)
    {
        UnityHost.PressKey("Z");
        // The lambda moves the ship every frame to follow a moving target and ends the wait once
        // Unity's null check reports the target destroyed. After 1 s it gives up without failing,
        // so callers assert the kill themselves.
        LevelSupport.RunUntil(() =>
        {
            if (target == null)
                return true;
            Ship.transform.position = target.transform.position - new Vector3(behind, 0f);
            return false;
        }, 1f);
        // The release and the extra step let the key-up register before the next Shoot presses Z
        // again.
        UnityHost.ReleaseKey("Z");
        UnityHost.Step();
    }

    [Fact]
    public void AFormationShotDownByTheShipsBoltsScoresByTheMultiplierAndIsReported()
    {
        StartLevel(4);
        Ship.transform.position = new Vector3(ShipStartX, 60f); // above the targets, which it would ram
        using (TestSupport.Recorder recorder = new TestSupport.Recorder())
        {
            // The first formation flies in after the director's delay; it is met where no target is near.
            Formation formation = null;
            // Assigning formation inside the condition keeps the last one found. The wait ends
            // only once it has flown past x = -450 with under 3 attack passes to go, up to 20 s.
            LevelSupport.RunUntil(() => (formation = UnityEngine.Object.FindObjectOfType<Formation>()) != null
                && formation.transform.position.x < -450f && formation.attackPassesToGo < 3, 20f);
            Enemy[] enemies = formation.GetComponentsInChildren<Enemy>();
            Assert.InRange(enemies.Length, 4, 5);
            Assert.All(enemies, e => Assert.InRange(e.transform.localPosition.y, -45f, 45f));

            Armour target = Targets()[0];
            // Killing one ground target by its full hit count is expected to raise the multiplier
            // to level 1.
            target.TakeDamage(target._HitsToKill);
            UnityHost.Step();
            Assert.Equal(1, TestSupport.Player.CurrentMultiplier.MultiplierLevel);
            // The score is taken after the target's own points, so the later difference counts the
            // enemies alone.
            int score = Score;

            // 100 behind each enemy, clear of the powerdroid that may ride at the formation's centre.
            foreach (Enemy enemy in enemies)
                Shoot(enemy, 100f);

            Assert.All(enemies, e => Assert.True(e == null));
            // At multiplier level 1 each kill is expected to score double. For example, four
            // enemies of 50 add 2 × 200 = 400.
            Assert.Equal(score + 2 * enemies.Sum(e => e._HitScore), Score);
            Assert.Single(recorder.Events.OfType<FormationDestroyedEvent>());
            Assert.Equal(1, TestSupport.Player.CurrentLevelAggregates.FormationsDestroyed);
            Assert.True(formation == null);
        }
    }

    static int Energy { get { return TestSupport.Player.CurrentEnergy; } }

    /// A copy of a level's template put on the ship (or at the given offset from it), then two frames (a fixed step).
    static T Touch<T>(T template, float ahead = 0f) where T : UnityEngine.Object
    {
        T copy = UnityEngine.Object.Instantiate(template);
        // T must be a GameObject or a Component; `as` picks the transform for either.
        Transform at = copy is GameObject ? (copy as GameObject).transform : (copy as Component).transform;
        at.position = Ship.transform.position + new Vector3(ahead, 0f);
        UnityHost.Step();
        // Two steps make sure a fixed step runs, so the trigger contact is handled before
        // returning.
        UnityHost.Step();
        // The copy may already be destroyed by the contact, as rammed == null below expects.
        return copy;
    }

    [Fact]
    public void ContactsTakeTheShipsEnergyByKind()
    {
        StartLevel(2);
        Ship.transform.position = new Vector3(ShipStartX, 60f);
        SurgeManager surge = SurgeManager.instance;
        // The enemy template is the first formation's first type, and the shot is the object its
        // PoolBuilder pools.
        Enemy enemy = AttackDirector.instance._Formations[0]._EnemyTypes[0];
        GameObject shot = enemy.GetComponent<PoolBuilder>()._poolabeGameObject;
        Assert.Equal(10, Energy);

        Touch(shot);
        Assert.Equal(9, Energy);
        // Waits of 0.4 s between contacts clear the hit grace, so each contact is charged: shot 1,
        // ram 1, hunter 2, rocket 1 and meteorite 1.
        UnityHost.RunSeconds(0.4f);
        int score = Score;
        Enemy rammed = Touch(enemy);
        Assert.Equal(8, Energy);
        Assert.True(rammed == null);
        // A rammed enemy is destroyed and scored at its plain hit score.
        Assert.Equal(score + enemy._HitScore, Score);

        UnityHost.RunSeconds(0.4f);
        Hunter hunter = Touch(surge.HunterPrefab);
        Assert.Equal(6, Energy);
        // The hunter is expected to be gone 2.1 s after touching the ship.
        UnityHost.RunSeconds(2.1f);
        Assert.True(hunter == null);
        Touch(surge.SurgeRocket);
        Assert.Equal(5, Energy);
        UnityHost.RunSeconds(0.4f);
        Meteorite meteorite = Touch(surge.SurgeMeteorite);
        Assert.Equal(4, Energy);
        Assert.Equal(1, meteorite.GetComponent<Armour>().damageLevel);
    }

    [Fact]
    public void HuntersAlienoidsAndSpinMinesFallToTheShipsBoltsAsTheMedalsCountThem()
    {
        StartLevel(10);
        Ship.transform.position = new Vector3(ShipStartX, 60f);
        using (TestSupport.Recorder recorder = new TestSupport.Recorder())
        {
            // The ship near a door opens it; its hunter holds still for the launch's second.
            HunterDoor door = UnityEngine.Object.FindObjectOfType<HunterDoor>();
            // Setting the ship 20 above the door and running one frame is enough to open it.
            Ship.transform.position = door.transform.position + new Vector3(0f, 20f);
            UnityHost.Step();
            Assert.True(door.IsOpen);
            Hunter hunter = UnityEngine.Object.FindObjectOfType<Hunter>();
            Shoot(hunter, 60f);
            Assert.True(hunter == null);

            Ship.transform.position = new Vector3(ShipStartX, 60f);
            Alienoid alienoid = UnityEngine.Object.FindObjectOfType<AlienoidManager>()._AvailableAlienoids[0];
            int score = Score;
            // The alienoid is placed 100 ahead and shot from 100 behind, so the ship never rams
            // it. Its kill scores its plain hit score, and afterwards the multiplier is expected
            // at its maximum.
            Shoot(Touch(alienoid, 100f), 100f);
            Assert.Equal(score + alienoid._HitScore, Score);
            Assert.Equal(Multiplier.MaximumLevel, TestSupport.Player.CurrentMultiplier.MultiplierLevel);

            // The spin mine copy is placed 100 ahead, and its transform is passed because Shoot
            // takes a Component.
            Shoot(Touch(UnityEngine.Object.FindObjectOfType<SpinMineManager>().SpinMinePrefab, 100f).transform, 100f);

            // (The level's own spin mines may fall to a bolt too.)
            EntityType[] killed = recorder.Events.OfType<EnemyDestroyedEvent>().Select(e => e.type).ToArray();
            Assert.Contains(EntityType.Hunter, killed);
            Assert.Contains(EntityType.Aliennoid, killed);
            Assert.Contains(EntityType.SpikeMine, killed);
        }
    }

    [Fact]
    public void EnemyMinesSetOffNearTheShipGoOffInTurnCountingDownToNone()
    {
        StartLevel(7);
        using (TestSupport.Recorder recorder = new TestSupport.Recorder())
        {
            EnemyMine[] mines = UnityEngine.Object.FindObjectsOfType<EnemyMine>();
            // The level starts with six mines left by the count.
            Assert.Equal(6, EnemyMine.MinesRemaining());
            foreach (EnemyMine mine in mines)
            {
                // Putting the ship on each mine for one frame sets each one off.
                Ship.transform.position = mine.transform.position;
                UnityHost.Step();
            }
            // The ship is moved clear before waiting up to 9 s for the chain to finish.
            Ship.transform.position = new Vector3(ShipStartX, 60f);
            LevelSupport.RunUntil(() => EnemyMine.MinesRemaining() == 0, 9f);

            // Each detonation reports the count left after itself, so six mines give 5 down to 0
            // in order.
            Assert.Equal(new[] { 5, 4, 3, 2, 1, 0 }, recorder.Events.OfType<MineDetonatedEvent>().Select(e => e.minesRemaining));
        }
    }

    [Fact]
    public void Level6sBattleOrbsAtHalfDamageReleaseTheFourSentientsItsMedalCounts()
    {
        StartLevel(6);
        // The targets are cleared so the boss battle begins within 15 s.
        DestroyTargets();
        LevelSupport.RunUntil(() => State() == GameplayManager.GameplayState.BossBattle, 15f);
        using (TestSupport.Recorder recorder = new TestSupport.Recorder())
        {
            BattleOrb[] orbs = UnityEngine.Object.FindObjectsOfType<BattleOrb>();
            Assert.Equal(2, orbs.Length);
            foreach (BattleOrb orb in orbs)
            {
                Armour armour = orb.GetComponent<Armour>();
                // Damage goes one hit at a time and stops at the first hit reaching 50 %, so each
                // orb reaches half damage without being driven far past it.
                while (armour.damagePercent < 50f)
                    armour.TakeDamage(1);
            }
            Sentient[] sentients = UnityEngine.Object.FindObjectsOfType<Sentient>();
            Assert.Equal(4, sentients.Length);
            foreach (Sentient sentient in sentients)
                sentient.GetComponent<Armour>().TakeDamage(sentient.GetComponent<Armour>()._HitsToKill);
            UnityHost.RunSeconds(0.6f);

            Assert.Equal(4, recorder.Events.OfType<EnemyDestroyedEvent>().Count(e => e.type == EntityType.Sentient));
            Assert.All(sentients, s => Assert.True(s == null));
        }
    }
}
