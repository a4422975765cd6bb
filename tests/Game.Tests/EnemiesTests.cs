using System;
using System.Collections.Generic;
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

    /// The game's events as the medals get them, recorded while in use.
    class Recorder : GameEvent.IGameEventReceiver, IDisposable
    {
        readonly GameEvent.EventBroker broker = GameGlobals.gameEvent;
        public readonly List<GameEvent.Types.GameEvent> Events = new List<GameEvent.Types.GameEvent>();

        public Recorder()
        {
            GameGlobals.gameEvent = new GameEvent.EventBroker(new TimeHandler.GameEventTimeAdapter(),
                new GameEvent.IGameEventReceiver[] { GameGlobals.medalManager, GameGlobals.achievementManager, this });
        }

        public void RecvEvt(GameEvent.Types.GameEvent evt) { Events.Add(evt); }
        public void Dispose() { GameGlobals.gameEvent = broker; }
    }

    /// Frames until the condition holds (at most the given seconds).
    static void Until(Func<bool> done, float seconds)
    {
        for (int i = 0; i < seconds * 60 && !done(); i++)
            UnityHost.Step();
    }

    [Fact]
    public void AFormationShotDownByTheShipsBoltsScoresByTheMultiplierAndIsReported()
    {
        StartLevel(4);
        Ship.transform.position = new Vector3(ShipStartX, 60f); // above the targets, which it would ram
        using (Recorder recorder = new Recorder())
        {
            // The first formation flies in after the director's delay; it is met where no target is near.
            Formation formation = null;
            Until(() => (formation = UnityEngine.Object.FindObjectOfType<Formation>()) != null
                && formation.transform.position.x < -450f && formation.attackPassesToGo < 3, 20f);
            Enemy[] enemies = formation.GetComponentsInChildren<Enemy>();
            Assert.InRange(enemies.Length, 4, 5);
            Assert.All(enemies, e => Assert.InRange(e.transform.localPosition.y, -45f, 45f));

            Armour target = Targets()[0];
            target.TakeDamage(target._HitsToKill);
            UnityHost.Step();
            Assert.Equal(1, TestSupport.Player.CurrentMultiplier.MultiplierLevel);
            int score = Score;

            // Fire held, the ship is kept level with each enemy in turn, 100 behind it (clear of the powerdroid that may
            // ride at the formation's centre).
            UnityHost.PressKey("Z");
            foreach (Enemy enemy in enemies)
                Until(() =>
                {
                    if (enemy == null)
                        return true;
                    Ship.transform.position = enemy.transform.position - new Vector3(100f, 0f);
                    return false;
                }, 1f);
            UnityHost.ReleaseKey("Z");
            UnityHost.Step();

            Assert.All(enemies, e => Assert.True(e == null));
            Assert.Equal(score + 2 * enemies.Sum(e => e._HitScore), Score);
            Assert.Single(recorder.Events.OfType<FormationDestroyedEvent>());
            Assert.Equal(1, TestSupport.Player.CurrentLevelAggregates.FormationsDestroyed);
            Assert.True(formation == null);
        }
    }

    static int Energy { get { return TestSupport.Player.CurrentEnergy; } }

    /// A copy of a level's template put on the ship, then two frames (a fixed step) for the contact.
    static T Touch<T>(T template) where T : UnityEngine.Object
    {
        T copy = UnityEngine.Object.Instantiate(template);
        Transform at = copy is GameObject ? (copy as GameObject).transform : (copy as Component).transform;
        at.position = Ship.transform.position;
        UnityHost.Step();
        UnityHost.Step();
        return copy;
    }

    [Fact]
    public void ContactsTakeTheShipsEnergyByKind()
    {
        StartLevel(2);
        Ship.transform.position = new Vector3(ShipStartX, 60f);
        SurgeManager surge = SurgeManager.instance;
        Enemy enemy = AttackDirector.instance._Formations[0]._EnemyTypes[0];
        GameObject shot = enemy.GetComponent<PoolBuilder>()._poolabeGameObject;
        Assert.Equal(10, Energy);

        Touch(shot);
        Assert.Equal(9, Energy);
        UnityHost.RunSeconds(0.4f);
        int score = Score;
        Enemy rammed = Touch(enemy);
        Assert.Equal(8, Energy);
        Assert.True(rammed == null);
        Assert.Equal(score + enemy._HitScore, Score);

        UnityHost.RunSeconds(0.4f);
        Hunter hunter = Touch(surge.HunterPrefab);
        Assert.Equal(6, Energy);
        UnityHost.RunSeconds(2.1f);
        Assert.True(hunter == null);
        Touch(surge.SurgeRocket);
        Assert.Equal(5, Energy);
        UnityHost.RunSeconds(0.4f);
        Meteorite meteorite = Touch(surge.SurgeMeteorite);
        Assert.Equal(4, Energy);
        Assert.Equal(1, meteorite.GetComponent<Armour>().damageLevel);
    }
}
