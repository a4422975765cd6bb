using System;
using System.Linq;
using UnityEngine;
using Xunit;
using State = GameplayManager.GameplayState;

// The bosses of levels 1-4 through the level setups: the boss comes in after the targets, fights and is destroyed
// through its parts' Armour (the hit a bolt makes).
public class Bosses1Tests
{
    static void RunUntil(Func<bool> done, float seconds)
    {
        for (int i = 0; i < seconds * 60 && !done(); i++)
            UnityHost.Step();
    }

    /// The level started and its targets destroyed, then frames through the boss's entrance and camera tour.
    static GameplayManager ToBossBattle(int level)
    {
        LevelSupport.StartLevel(level);
        LevelSupport.DestroyTargets();
        RunUntil(() => LevelSupport.State() == State.BossBattle, 15f);
        Assert.Equal(State.BossBattle, LevelSupport.State());
        return LevelSupport.Gameplay;
    }

    static void Destroy(Armour part)
    {
        while (!part.destroyed)
        {
            part.TakeDamage(1);
            UnityHost.Step();
        }
    }

    [Theory]
    [InlineData(1)]
    [InlineData(2)]
    [InlineData(3)]
    [InlineData(4)]
    public void BossComesInFightsAndIsDestroyed(int level)
    {
        GameplayManager game = ToBossBattle(level);
        Assert.True(GameObject.Find("MusicBoss01").GetComponent<AudioSource>().isPlaying);
        Assert.NotEmpty(game.BossObjects);
        Assert.Equal(game.BossObjects.Count, TargetHandler.instance.TargetsRemaining);

        // With the ship before it, the boss fires through its pool (the saucer of level 2 rams instead: it moves).
        Armour boss = game.BossObjects[0];
        Vector3 start = boss.transform.position;
        for (int i = 0; i < 8 && UnityEngine.Object.FindObjectsOfType<EnemyFire>().Length == 0; i++)
        {
            LevelSupport.Ship.transform.position = boss.transform.position + new Vector3(-100f, 0f);
            UnityHost.RunSeconds(0.25f);
        }
        if (level == 2)
            Assert.NotEqual(start, boss.transform.position);
        else
            Assert.NotEmpty(UnityEngine.Object.FindObjectsOfType<EnemyFire>());

        foreach (Armour part in game.BossObjects.ToArray())
            Destroy(part);
        RunUntil(() => LevelSupport.State() == State.BossDestroyed, 1f);
        Assert.Equal(State.BossDestroyed, LevelSupport.State());
        Assert.Equal(0, TargetHandler.instance.TargetsRemaining);
    }
}
