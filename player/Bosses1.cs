// The bosses of levels 1-4 (see Scenes.cs): each level's boss template under the inactive holder, set on the
// GameplayManager's template field, and the doors its entrance opens. Only the parts the bosses' code looks up.
using System.Collections.Generic;
using UnityEngine;
using Tags = HSGlobals.GameGlobals.GameObjectTags;

public static partial class Scenes
{
    static partial void AddBoss1(int level)
    {
        if (level < 1 || level > 4)
            return;
        GameplayManager game = GameObject.FindGameObjectWithTag(Tags.Game).GetComponent<GameplayManager>();
        // The sounds the bosses and their explosions play.
        GameObject sound = GameObject.FindGameObjectWithTag(Tags.SoundManager);
        foreach (string fx in new[] { "Thud", "ExplosionLong", "Lazer2", "ExplosionCrunch", "Explosion6", "Eliminated",
            "ExplosionBase", "Lazer5", "Lazer6", "Explosion8" })
            Obj(fx, sound).AddComponent<AudioSource>();
        switch (level)
        {
            case 1:
                BossDoor(0f);
                game._Level1Boss = BossCannon();
                break;
            case 2:
                SaucerDoor(-200f);
                SaucerDoor(200f);
                game._Level2Boss = Sauceroid();
                break;
            case 3:
                game._Level3Boss = Trianoid();
                break;
            case 4:
                BossDoor(-300f);
                BossDoor(300f);
                game._Level4Boss = BossCannon();
                break;
        }
    }

    /// A large boss door on the destroyer; its animator opens it.
    static void BossDoor(float x)
    {
        GameObject door = Obj("BossDoorLarge");
        door.transform.position = new Vector3(x, 0f, 1f);
        door.AddComponent<SpriteRenderer>();
        door.AddComponent<Animator>();
        door.AddComponent<BossDoorLarge>();
    }

    static void SaucerDoor(float x)
    {
        GameObject door = Obj("SaucerDoors");
        door.transform.position = new Vector3(x, 0f, 1f);
        door.AddComponent<SpriteRenderer>();
        door.AddComponent<SaucerDoors>();
    }

    /// A boss part's collider and Armour: the ship's bolts hit it there.
    static Armour BossArmour(GameObject part, int hits, float size)
    {
        part.AddComponent<BoxCollider2D>().size = new Vector2(size, size);
        Armour armour = part.AddComponent<Armour>();
        armour._HitsToKill = hits;
        part.AddComponent<EnemyGauge>().GaugePrefab = BossGauge();
        return armour;
    }

    static GameObject BossGauge()
    {
        GameObject gauge = Prefab("EnemyGauge");
        gauge.AddComponent<SpriteRenderer>();
        Obj("EnemyGaugeBar", gauge).AddComponent<SpriteRenderer>();
        return gauge;
    }

    /// A pool of enemy shots (EnemyFire) on the boss; each shot hurts the ship it meets.
    static void FirePool(GameObject boss, string shotName, int size)
    {
        GameObject shot = Prefab(shotName);
        shot.AddComponent<SpriteRenderer>();
        shot.AddComponent<Rigidbody2D>();
        shot.AddComponent<BoxCollider2D>().isTrigger = true;
        shot.AddComponent<EnemyFire>();
        PoolBuilder pool = boss.AddComponent<PoolBuilder>();
        pool._poolabeGameObject = shot;
        pool._poolSize = size;
    }

    /// Levels 1 and 4: a dual cannon as a boss, which waits for BossBattle and fires through its pool.
    static GameObject BossCannon()
    {
        GameObject cannon = Prefab("BossCannon");
        cannon.AddComponent<SpriteRenderer>().size = new Vector2(40f, 40f);
        cannon.AddComponent<Animator>();
        BossArmour(cannon, 30, 40f);
        FirePool(cannon, "BossCannonFire", 4);
        cannon.AddComponent<DualCannon>()._destroyedExplosionPrefab = GameObject.Find("GamePrefabs").GetComponent<GamePrefabs>().ExplosionStar4;
        return cannon;
    }

    /// Level 2: the saucer with its shell, alien and shadow; it rams the ship.
    static GameObject Sauceroid()
    {
        GameObject saucer = Prefab("Sauceroid");
        saucer.AddComponent<SpriteRenderer>().size = new Vector2(50f, 50f);
        saucer.AddComponent<Rigidbody2D>();
        saucer.AddComponent<Animator>();
        BossArmour(saucer, 30, 50f);
        saucer.AddComponent<CauseSentinelDamage>();
        Obj("Shell", saucer).AddComponent<SpriteRenderer>();
        GameObject alien = Obj("Alienoid", saucer);
        alien.AddComponent<SpriteRenderer>();
        alien.AddComponent<_2dxFX_Color>();
        alien.SetActive(false);
        Obj("Shadow", saucer).AddComponent<SpriteRenderer>();
        SauceroidAnimation animation = saucer.AddComponent<SauceroidAnimation>();
        GameObject beam = Prefab("ExplosionBeam");
        beam.AddComponent<SpriteRenderer>();
        beam.AddComponent<AudioSource>();
        beam.AddComponent<ExplosionBeamAnimator>();
        animation.ExplosionBeamPrefab = beam;
        animation.ExplosionParticlePrefab = BlastPrefab();
        animation.ExplosionTypeList = new List<GroundExplosion.ParticleAnimationType> { GroundExplosion.ParticleAnimationType.Fire };
        saucer.AddComponent<Sauceroid>();
        return saucer;
    }

    static ExplosionCircleBlastAnimator BlastPrefab()
    {
        GameObject blast = Prefab("ExplosionCircleBlast");
        blast.AddComponent<SpriteRenderer>();
        return blast.AddComponent<ExplosionCircleBlastAnimator>();
    }

    /// Level 3: the trianoid, its Body and Shadow, and its front and rear fire pools (found by the shots' names).
    static GameObject Trianoid()
    {
        GameObject trianoid = Prefab("Trianoid");
        trianoid.AddComponent<Rigidbody2D>();
        BossArmour(trianoid, 40, 60f);
        FirePool(trianoid, "FireLong", 6);
        FirePool(trianoid, "EnemyFireCurve", 4);
        GameObject body = Obj("Body", trianoid);
        body.AddComponent<SpriteRenderer>().size = new Vector2(60f, 60f);
        body.AddComponent<_2dxFX_Color>();
        Obj("Shadow", trianoid).AddComponent<SpriteRenderer>();
        TrianoidControl control = trianoid.AddComponent<TrianoidControl>();
        control.DestroyedExplosionEffect = BlastPrefab();
        control.ExplosionStar4 = GameObject.Find("GamePrefabs").GetComponent<GamePrefabs>().ExplosionStar4;
        return trianoid;
    }
}
