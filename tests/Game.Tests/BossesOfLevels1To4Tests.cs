using System;
using UnityEngine;
using Xunit;
using State = GameplayManager.GameplayState;

// The bosses of levels 1-4 through the level setups: the boss comes in after the targets, fights and is destroyed
// through its parts' Armour (the hit a bolt makes).
public class BossesOfLevels1To4Tests
{
    /// The level started and its targets destroyed, then frames through the boss's entrance and camera tour.
    static GameplayManager ToBossBattle(int level)
    {
        LevelSupport.StartLevel(level);
        UnityEngine.Object.Destroy(AttackDirector.instance.gameObject); // no formations, whose shots would pass for the boss's
        LevelSupport.DestroyTargets();
        LevelSupport.RunUntil(() => LevelSupport.State() == State.BossBattle, 15f);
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

        // The boss fights: with the ship before it, it fires through its pool, and a shot that meets the ship costs
        // it energy; the saucer of level 2 has no guns and rams the ship instead.
        Armour boss = game.BossObjects[0];
        bool fired = false;
        for (int i = 0; i < 3 * 60 && TestSupport.Player.CurrentEnergy == 10; i++)
        {
            EnemyFire shot = UnityEngine.Object.FindObjectOfType<EnemyFire>();
            fired |= shot != null;
            if (shot != null)
                LevelSupport.Ship.transform.position = shot.transform.position;
            else if (i % 15 == 0)
                LevelSupport.Ship.transform.position = boss.transform.position + (level == 2 ? Vector3.zero : new Vector3(-100f, 0f));
            UnityHost.Step();
        }
        Assert.True(TestSupport.Player.CurrentEnergy < 10);
        Assert.Equal(level != 2, fired);

        foreach (Armour part in game.BossObjects.ToArray())
            Destroy(part);
        LevelSupport.RunUntil(() => LevelSupport.State() == State.BossDestroyed, 1f);
        Assert.Equal(State.BossDestroyed, LevelSupport.State());
        Assert.Equal(0, TargetHandler.instance.TargetsRemaining);
    }

    [Fact]
    public void WinCheckNeedsEveryListedBossPartDestroyedAndOneListed()
    {
        GameplayManager game = ToBossBattle(4);
        Assert.Equal(2, game.BossObjects.Count);
        Destroy(game.BossObjects[0]);
        UnityHost.RunSeconds(1f);
        Assert.Equal(State.BossBattle, LevelSupport.State());
        Destroy(game.BossObjects[1]);
        Assert.Equal(State.BossDestroyed, LevelSupport.State());

        // Level 2 with no saucer doors: the entrance spawns nothing, and an empty list is no win.
        LevelSupport.StartLevel(2);
        foreach (SaucerDoors door in UnityEngine.Object.FindObjectsOfType<SaucerDoors>())
            UnityEngine.Object.Destroy(door.gameObject);
        LevelSupport.DestroyTargets();
        LevelSupport.RunUntil(() => LevelSupport.State() == State.BossBattle, 15f);
        Assert.Empty(LevelSupport.Gameplay.BossObjects);
        UnityHost.RunSeconds(1f);
        Assert.Equal(State.BossBattle, LevelSupport.State());
    }

    [Fact]
    public void BossArmourCountsEachHitToItsKillOnce()
    {
        GameplayManager game = ToBossBattle(2);
        Armour saucer = game.BossObjects[0];
        GameObject shell = saucer.transform.Find("Shell").gameObject, alien = saucer.transform.Find("Alienoid").gameObject;
        // Hits count from whatever it took already (the ship may have touched it on the way in).
        HitTo(saucer, 14);
        Assert.True(shell.activeSelf);
        HitTo(saucer, 15);
        Assert.False(shell.activeSelf);
        Assert.True(alien.activeSelf);
        HitTo(saucer, 29);
        Assert.False(saucer.destroyed);
        Assert.Equal(2, TargetHandler.instance.TargetsRemaining);
        HitTo(saucer, 30);
        Assert.True(saucer.destroyed);
        Assert.Equal(1, TargetHandler.instance.TargetsRemaining);
        saucer.TakeDamage(1);
        Assert.Equal(30, saucer.damageLevel);
        Assert.Equal(1, TargetHandler.instance.TargetsRemaining);
        UnityHost.RunSeconds(1f);
        Assert.True(saucer == null);
        Assert.Equal(State.BossBattle, LevelSupport.State());
    }

    static void HitTo(Armour part, int damage)
    {
        while (part.damageLevel < damage)
            part.TakeDamage(1);
        UnityHost.Step();
    }
}
