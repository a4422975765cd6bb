using System;
using System.Linq;
using UnityEngine;
using Xunit;
using State = GameplayManager.GameplayState;

// The bosses of levels 9-12 through the level setup: the targets gone, the boss comes in, fights, and dies by hits on
// its own parts.
public class BossesOfLevels9To12Tests
{
    /// The boss parts a bolt can hit now: live Armour with an enabled collider, on the boss's own parts.
    static Armour[] Hittable()
    {
        return UnityEngine.Object.FindObjectsOfType<Armour>().Where(a => !a.destroyed && a.GetComponent<Collider2D>() != null
            && a.GetComponent<Collider2D>().enabled && a.GetComponent<LevelObject>() == null).ToArray();
    }

    [Theory]
    [InlineData(9)]
    [InlineData(10)]
    [InlineData(11)]
    [InlineData(12)]
    public void BossComesInAndDiesByHitsOnItsParts(int level)
    {
        LevelSupport.StartLevel(level);
        LevelSupport.DestroyTargets();
        Assert.True(LevelSupport.RunUntil(() => LevelSupport.State() == State.BossBattle, 15f));
        Assert.NotEmpty(LevelSupport.Gameplay.BossObjects);
        Assert.True(GameObject.Find(level == 12 ? "MusicBoss02" : "MusicBoss01").GetComponent<AudioSource>().isPlaying);

        // The boss hurts the ship by contact (a power-up's invincibility cleared first); then the ship is made
        // invincible, so the boss's fire can't end the level.
        CauseSentinelDamage hull = LevelSupport.Gameplay.BossObjects[0].GetComponentsInChildren<CauseSentinelDamage>()
            .Concat(UnityEngine.Object.FindObjectsOfType<Spider>().Select(s => s.GetComponent<CauseSentinelDamage>()))
            .First(c => c.GetComponent<Collider2D>().enabled);
        int energy = TestSupport.Player.CurrentEnergy;
        LevelSupport.Ship.GetComponent<SentinelCollider>().ClearInvincible();
        LevelSupport.Ship.transform.position = hull.transform.position;
        UnityHost.RunSeconds(0.1f);
        Assert.Equal(energy - 1, TestSupport.Player.CurrentEnergy);
        LevelSupport.Ship.GetComponent<SentinelCollider>().MakeInvincible(999f, false);

        // As bolts do: one hit on each part that can be hit, every tenth of a second.
        Assert.True(LevelSupport.RunUntil(() =>
        {
            if (Time.frameCount % 6 == 0)
                foreach (Armour part in Hittable())
                    part.TakeDamage(1);
            return LevelSupport.State() == State.BossDestroyed;
        }, 40f));
        Assert.Equal(0, TargetHandler.instance.TargetsRemaining);
    }
}
