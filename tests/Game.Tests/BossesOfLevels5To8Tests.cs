using System;
using System.Linq;
using HSGlobals;
using UnityEngine;
using Xunit;
using State = GameplayManager.GameplayState;

// The bosses of levels 5-8, through the start's level setups: each comes in and dies by its parts' hits.
public class BossesOfLevels5To8Tests
{
    /// The part kinds that take the ship's bolts, per level from 5.
    static readonly Type[][] Parts = {
        new[] { typeof(Sauceroid), typeof(ViperShell), typeof(ViperBody) },
        new[] { typeof(BattleOrb) },
        new[] { typeof(EnergizerShell), typeof(EnergizerEye), typeof(SideCannon) },
        new[] { typeof(PythargSegment) },
    };

    /// The level's boss in battle: the level loaded, its targets destroyed, the entrance and camera tour run.
    static void BossBattle(int level)
    {
        LevelSupport.StartLevel(level);
        LevelSupport.DestroyTargets();
        Assert.True(LevelSupport.RunUntil(() => LevelSupport.State() == State.BossBattle, 20f));
        Assert.NotEmpty(LevelSupport.Gameplay.BossObjects);
    }

    /// As the ship's bolts would, ten times a second: a hit on every part of the level's kinds that a bolt can meet
    /// (its Armour's collider enabled, in play), until the boss is destroyed.
    static bool ShootBoss(int level)
    {
        int frame = 0;
        return LevelSupport.RunUntil(() =>
        {
            if (frame++ % 6 == 0)
                foreach (Armour armour in UnityEngine.Object.FindObjectsOfType<Armour>())
                {
                    Collider2D collider = armour.GetComponent<Collider2D>();
                    if (collider != null && collider.enabled && armour.gameObject.activeInHierarchy && Parts[level - 5].Any(t => armour.GetComponent(t) != null))
                        armour.TakeDamage(1);
                }
            return LevelSupport.State() == State.BossDestroyed;
        }, 30f);
    }

    [Theory]
    [InlineData(5)]
    [InlineData(6)]
    [InlineData(7)]
    [InlineData(8)]
    public void EachBossComesInAndDiesByItsPartsHits(int level)
    {
        BossBattle(level);
        Assert.True(ShootBoss(level));
    }

    [Fact]
    public void ThePythargIsReportedDestroyedOnceWhenItsSegmentsAreShot()
    {
        BossBattle(8);
        using (TestSupport.Recorder recorder = new TestSupport.Recorder())
        {
            Assert.True(ShootBoss(8));
            // On until the head's own end, the last piece gone.
            Assert.True(LevelSupport.RunUntil(() => UnityEngine.Object.FindObjectsOfType<PythargSegment>().Length == 0, 5f));
            Assert.Equal(1, recorder.Events.OfType<GameEvent.Types.EnemyDestroyedEvent>().Count(e => e.type == EntityType.PythargControl));
            Assert.Equal(0, TargetHandler.instance.TargetsRemaining);
        }
    }

    [Fact]
    public void APythargSegmentsEmptiedShellTakesNoHitsWhenItComesBackInFront()
    {
        BossBattle(8);
        PythargSegment segment = UnityEngine.Object.FindObjectsOfType<PythargSegment>().First(p => p.CurrentSegmentState == PythargSegment.SegmentState.Shell
            && p.GetComponent<Collider2D>().enabled);
        segment.GetComponent<Armour>().TakeDamage(segment.GetComponent<Armour>()._HitsToKill);
        Assert.Equal(PythargSegment.SegmentState.ShellDestroyed, segment.CurrentSegmentState);
        Assert.True(LevelSupport.RunUntil(() => segment.CurrentDisplayState == PythargSegment.DisplayState.Behind, 20f));
        Assert.True(LevelSupport.RunUntil(() => segment.CurrentDisplayState == PythargSegment.DisplayState.InFront, 20f));
        Assert.False(segment.GetComponent<Collider2D>().enabled);
    }

    [Fact]
    public void TheEnergizersEyeStopsFiringWhenDestroyed()
    {
        BossBattle(7);
        foreach (EnergizerShell shell in UnityEngine.Object.FindObjectsOfType<EnergizerShell>())
            shell.GetComponent<Armour>().TakeDamage(20);
        EnergizerEye eye = UnityEngine.Object.FindObjectOfType<EnergizerEye>();
        Assert.True(LevelSupport.RunUntil(() => eye.GetComponent<Collider2D>().enabled, 3f));
        eye.GetComponent<Armour>().TakeDamage(20);
        // The eye's shots leave its place in any direction (the side cannons' and the rear port's fly level).
        UnityHost.RunSeconds(0.1f);
        Assert.False(LevelSupport.RunUntil(() => UnityEngine.Object.FindObjectsOfType<EnemyFire>().Any(f => f.gameObject.activeInHierarchy
            && (f.transform.position - eye.transform.position).magnitude < 10f && f.GetComponent<Rigidbody2D>().velocity.y != 0f), 1f));
    }
}
