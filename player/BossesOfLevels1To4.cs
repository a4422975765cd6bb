// The bosses of levels 1-4 (see Scenes.cs): each level's boss template under the inactive holder, set on the
// GameplayManager's template field, and the doors its entrance opens. Only the parts the bosses' code looks up.
// The door, saucer, part, sprite, gauge, fire pool, sound and effect template builders here serve the other boss setups too.
using System.Collections.Generic;
using UnityEngine;
using Tags = HSGlobals.GameGlobals.GameObjectTags;

public static partial class Scenes
{
    static partial void AddBossesOfLevels1To4(int level)
    {
        if (level < 1 || level > 4)
            return;
        GameplayManager game = GameObject.FindGameObjectWithTag(Tags.Game).GetComponent<GameplayManager>();
        // The sounds the bosses and their explosions play.
        BossSounds("Thud", "ExplosionLong", "Lazer2", "ExplosionCrunch", "Explosion6", "Eliminated", "ExplosionBase", "Lazer5",
            "Lazer6", "Explosion8");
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

    /// The sounds under the sound manager that it has not got yet.
    static void BossSounds(params string[] names)
    {
        GameObject sound = GameObject.FindGameObjectWithTag(Tags.SoundManager);
        foreach (string fx in names)
            if (sound.transform.Find(fx) == null)
                Obj(fx, sound).AddComponent<AudioSource>();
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

    /// Saucer doors on the destroyer (levels 2 and 5): a saucer comes out of each, and opened they show their open image.
    static void SaucerDoor(float x)
    {
        GameObject door = Obj("SaucerDoors");
        door.transform.position = new Vector3(x, 0f, 1f);
        door.AddComponent<SpriteRenderer>();
        door.AddComponent<SaucerDoors>().OpenDoorsImage = Placeholder("SaucerDoorsOpen");
    }

    /// A boss part's collider and Armour: the ship's bolts hit it there.
    static Armour BossArmour(GameObject part, int hits, float size)
    {
        part.AddComponent<BoxCollider2D>().size = new Vector2(size, size);
        Armour armour = part.AddComponent<Armour>();
        armour._HitsToKill = hits;
        BossGauge(part);
        return armour;
    }

    /// A boss part that hurts the ship by contact: a sprite of the given size with a trigger collider, and Armour
    /// when it takes hits.
    static GameObject BossPart(GameObject go, float size, int hits = 0)
    {
        go.AddComponent<SpriteRenderer>().size = new Vector2(size, size);
        BoxCollider2D box = go.AddComponent<BoxCollider2D>();
        box.isTrigger = true;
        box.size = new Vector2(size, size);
        go.AddComponent<CauseSentinelDamage>();
        if (hits > 0)
            go.AddComponent<Armour>()._HitsToKill = hits;
        return go;
    }

    /// A sprite child (shadow, shell art).
    static GameObject BossSprite(string name, GameObject parent)
    {
        GameObject go = Obj(name, parent);
        go.AddComponent<SpriteRenderer>();
        return go;
    }

    /// A health gauge over the part, with the bar its code finds.
    static void BossGauge(GameObject go)
    {
        GameObject gauge = Prefab("EnemyGauge");
        gauge.AddComponent<SpriteRenderer>();
        BossSprite("EnemyGaugeBar", gauge);
        go.AddComponent<EnemyGauge>().GaugePrefab = gauge;
    }

    /// A pool of enemy shots (EnemyFire) on the boss; each shot hurts the ship it meets.
    static void FirePool(GameObject boss, string shotName, int size)
    {
        GameObject shot = Prefab(shotName);
        shot.AddComponent<SpriteRenderer>();
        shot.AddComponent<Rigidbody2D>();
        shot.AddComponent<BoxCollider2D>().isTrigger = true;
        shot.AddComponent<EnemyFire>();
        Pool(boss, shot, size);
    }

    /// Effect templates: a ring blast, a beam, a burst that ends by its clip event, and a shell that spins away.
    static ExplosionCircleBlastAnimator BlastPrefab()
    {
        GameObject blast = Prefab("ExplosionCircleBlast");
        blast.AddComponent<SpriteRenderer>();
        return blast.AddComponent<ExplosionCircleBlastAnimator>();
    }

    static ExplosionEffect EffectPrefab()
    {
        return Prefab("ExplosionEffect").AddComponent<ExplosionEffect>();
    }

    static GameObject BeamPrefab()
    {
        GameObject go = Prefab("ExplosionBeam");
        go.AddComponent<SpriteRenderer>();
        go.AddComponent<AudioSource>();
        go.AddComponent<ExplosionBeamAnimator>();
        return go;
    }

    static GameObject BurstPrefab()
    {
        GameObject go = Prefab("ExplosionParticles");
        go.AddComponent<SpriteRenderer>();
        go.AddComponent<Animator>().AddClipEvent(null, "Animator_Done", 0.5f);
        go.AddComponent<ExplosionParticles>();
        return go;
    }

    static GameObject SpinOutPrefab(string name)
    {
        GameObject go = Prefab(name);
        go.AddComponent<SpriteRenderer>();
        go.AddComponent<ShellSpinOut>();
        return go;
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

    /// Levels 2 and 5: the saucer with its shell, alien (shown when the shell breaks) and shadow children, lights and
    /// smoke; it rams the ship.
    static GameObject Sauceroid()
    {
        GameObject saucer = BossPart(Prefab("Sauceroid"), 40f, 30);
        saucer.AddComponent<Rigidbody2D>();
        saucer.AddComponent<Animator>();
        BossGauge(saucer);
        BossSprite("Shell", saucer);
        GameObject alien = BossSprite("Alienoid", saucer);
        alien.AddComponent<_2dxFX_Color>();
        alien.SetActive(false);
        BossSprite("Shadow", saucer);
        Obj("Smoke", saucer).AddComponent<ParticleSystem>();
        SauceroidAnimation animation = saucer.AddComponent<SauceroidAnimation>();
        animation.ExplosionBeamPrefab = BeamPrefab();
        animation.ExplosionTypeList = new List<GroundExplosion.ParticleAnimationType> { GroundExplosion.ParticleAnimationType.Explosion };
        animation.ExplosionParticlePrefab = BlastPrefab();
        animation.AlienoidShadow = Placeholder("AlienoidShadow");
        saucer.AddComponent<Sauceroid>();
        return saucer;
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
