// The bosses of levels 5-8 (see Scenes.cs, issue 20): each level's boss template under the inactive prefab holder, set
// on GameplayManager, with the parts, children and templates its code looks up without a check, and the scene objects
// its entrance needs. Parts that carry Armour take the ship's bolts; every part hurts the ship by contact.
using System.Collections.Generic;
using UnityEngine;
using Tags = HSGlobals.GameGlobals.GameObjectTags;

public static partial class Scenes
{
    static partial void AddBoss2(int level)
    {
        if (level < 5 || level > 8)
            return;
        GameplayManager game = GameObject.FindGameObjectWithTag(Tags.Game).GetComponent<GameplayManager>();
        GameObject sound = GameObject.FindGameObjectWithTag(Tags.SoundManager);
        foreach (string fx in new[] { "Thud", "ExplosionCrunch", "ExplosionLong", "ExplosionBig", "ExplosionTechno", "ExplosionMine",
            "ExplosionHunter", "Explosion3", "Explosion6", "Explosion8", "Explosion9", "Lazer2", "Lazer3", "Lazer5", "Lazer6",
            "LazerSwirl", "SirenAlert" })
            if (sound.transform.Find(fx) == null)
                Obj(fx, sound).AddComponent<AudioSource>();
        switch (level)
        {
            case 5:
                SaucerDoors doors = Obj("SaucerDoors").AddComponent<SaucerDoors>();
                doors.gameObject.AddComponent<SpriteRenderer>();
                doors.OpenDoorsImage = Placeholder("SaucerDoorsOpen");
                game._Level5BossA = Saucer2();
                game._Level5BossB = Viper2();
                break;
            case 6:
                game._Level6Boss = Orb2();
                break;
            case 7:
                game._Level7Boss = Energizer2();
                break;
            case 8:
                game._Level8Boss = Pytharg2();
                break;
        }
    }

    /// A boss part: a sprite of the given size with a trigger collider that hurts the ship, and Armour when it takes hits.
    static GameObject Part2(GameObject go, float size, int hits = 0)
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
    static GameObject Sprite2(string name, GameObject parent)
    {
        GameObject go = Obj(name, parent);
        go.AddComponent<SpriteRenderer>();
        return go;
    }

    /// A fire pool on the part: the pooled template (named as the code picks it) is an enemy shot that hurts the ship.
    static void Pool2(GameObject go, string fireName, int size)
    {
        GameObject fire = Prefab(fireName);
        fire.AddComponent<SpriteRenderer>();
        fire.AddComponent<Rigidbody2D>();
        fire.AddComponent<BoxCollider2D>().isTrigger = true;
        fire.AddComponent<EnemyFire>();
        PoolBuilder pool = go.AddComponent<PoolBuilder>();
        pool._poolabeGameObject = fire;
        pool._poolSize = size;
    }

    /// A health gauge over the part, with the bar its code finds.
    static void Gauge2(GameObject go)
    {
        GameObject gauge = Prefab("EnemyGauge");
        gauge.AddComponent<SpriteRenderer>();
        Sprite2("EnemyGaugeBar", gauge);
        go.AddComponent<EnemyGauge>().GaugePrefab = gauge;
    }

    /// Effect templates: a ring blast, a beam, a burst that ends by its clip event, and a shell that spins away.
    static ExplosionEffect Blast2()
    {
        GameObject go = Prefab("ExplosionCircleBlast");
        go.AddComponent<SpriteRenderer>();
        return go.AddComponent<ExplosionCircleBlastAnimator>();
    }

    static ExplosionEffect Effect2()
    {
        return Prefab("ExplosionEffect").AddComponent<ExplosionEffect>();
    }

    static GameObject Beam2()
    {
        GameObject go = Prefab("ExplosionBeam");
        go.AddComponent<SpriteRenderer>();
        go.AddComponent<AudioSource>();
        go.AddComponent<ExplosionBeamAnimator>();
        return go;
    }

    static GameObject Burst2()
    {
        GameObject go = Prefab("ExplosionParticles");
        go.AddComponent<SpriteRenderer>();
        go.AddComponent<Animator>().AddClipEvent(null, "Animator_Done", 0.5f);
        go.AddComponent<ExplosionParticles>();
        return go;
    }

    static GameObject SpinOut2(string name)
    {
        GameObject go = Prefab(name);
        go.AddComponent<SpriteRenderer>();
        go.AddComponent<ShellSpinOut>();
        return go;
    }

    /// Level 5's saucer: shell, alien (shown when the shell breaks) and shadow children, lights and smoke.
    static GameObject Saucer2()
    {
        GameObject saucer = Part2(Prefab("Sauceroid"), 40f, 30);
        saucer.AddComponent<Rigidbody2D>();
        saucer.AddComponent<Animator>();
        Gauge2(saucer);
        Sprite2("Shell", saucer);
        GameObject alien = Sprite2("Alienoid", saucer);
        alien.AddComponent<_2dxFX_Color>();
        alien.SetActive(false);
        Sprite2("Shadow", saucer);
        Obj("Smoke", saucer).AddComponent<ParticleSystem>();
        SauceroidAnimation animation = saucer.AddComponent<SauceroidAnimation>();
        animation.ExplosionBeamPrefab = Beam2();
        animation.ExplosionTypeList = new List<GroundExplosion.ParticleAnimationType> { GroundExplosion.ParticleAnimationType.Explosion };
        animation.ExplosionParticlePrefab = Effect2();
        animation.AlienoidShadow = Placeholder("AlienoidShadow");
        saucer.AddComponent<Sauceroid>();
        return saucer;
    }

    /// Level 5's viper: the root's Armour takes one hit from the shell's end and one from the body's; the body and its
    /// shadow show when the shell is gone, and the body fires in pairs.
    static GameObject Viper2()
    {
        GameObject viper = Prefab("Viper");
        viper.AddComponent<SpriteRenderer>();
        viper.AddComponent<Armour>()._HitsToKill = 2;
        viper.AddComponent<ViperControl>();
        GameObject shell = Part2(Obj("Shell", viper), 40f, 20);
        ViperShell viperShell = shell.AddComponent<ViperShell>();
        viperShell._ShellDestroyedPrefab = SpinOut2("ViperShellDestroyed");
        viperShell._destroyedExplosionPrefab = Burst2();
        Sprite2("ShellShadow", viper);
        GameObject body = Part2(Obj("Body", viper), 30f, 20);
        Pool2(body, "EnemyFire", 6);
        ViperBody viperBody = body.AddComponent<ViperBody>();
        viperBody._destroyedExplosionPrefab = viperShell._destroyedExplosionPrefab;
        viperBody._destroyedExplosionEffect = Effect2();
        viperBody._explosionEffectPrefab = Blast2();
        body.SetActive(false);
        Sprite2("BodyShadow", viper).SetActive(false);
        return viper;
    }

    /// Level 6's orb (spawned twice): the Body child is its art.
    static GameObject Orb2()
    {
        GameObject orb = Part2(Prefab("BattleOrb"), 50f, 40);
        Gauge2(orb);
        Sprite2("Body", orb);
        BattleOrb control = orb.AddComponent<BattleOrb>();
        control._explosionCirclePrefab = Blast2();
        return orb;
    }

    /// Level 7's energizer: two shells (one mirrored) to break first, then the eye and the two side cannons come up;
    /// the root's Armour counts the sections, and the root fires curling shots behind it.
    static GameObject Energizer2()
    {
        GameObject energizer = Prefab("Energizer");
        energizer.AddComponent<Armour>();
        Pool2(energizer, "EnemyFireCurl", 6);
        Part2(Obj("Body", energizer), 60f);
        for (int i = 0; i < 2; i++)
        {
            GameObject shell = Part2(Obj("Shell", energizer), 30f, 20);
            shell.transform.localPosition = new Vector3(0f, i == 0 ? 20f : -20f);
            shell.transform.localScale = new Vector3(1f, i == 0 ? 1f : -1f, 1f);
            shell.AddComponent<_2dxFX_Color>();
            shell.AddComponent<EnergizerShell>();
            shell.AddComponent<ExplosionSpinOut>().enabled = false;
        }
        for (int i = 0; i < 2; i++)
        {
            GameObject cannon = Part2(Obj("SideCannon", energizer), 20f, 10);
            cannon.GetComponent<Collider2D>().enabled = false;
            cannon.AddComponent<Animator>();
            Pool2(cannon, "EnemyFire", 4);
            cannon.AddComponent<SideCannon>()._destroyedExplosionPrefab = Burst2();
            cannon.SetActive(false);
        }
        GameObject eye = Part2(Obj("Eye", energizer), 20f, 20);
        eye.GetComponent<Collider2D>().enabled = false;
        eye.AddComponent<_2dxFX_Color>();
        Pool2(eye, "EnemyFire", 4);
        eye.AddComponent<EnergizerEye>();
        EnergizerControl control = energizer.AddComponent<EnergizerControl>();
        control._destroyedExplosionEffect = Effect2();
        control.ExplosionBlastPrefab = Blast2();
        return energizer;
    }

    /// Level 8's pytharg: head, body and tail segment templates with their shadow and glow children; the head fires
    /// long beams ahead, the body flesh fires when hit, the tail fires behind.
    static GameObject Pytharg2()
    {
        GameObject pytharg = Prefab("Pytharg");
        pytharg.AddComponent<Armour>();
        PythargControl control = pytharg.AddComponent<PythargControl>();
        control.PythargHead = Segment2("PythargHead", 0);
        Pool2(control.PythargHead, "FireLong", 4);
        control.PythargHead.AddComponent<PythargFrontLazer>();
        control.PythargBody = Segment2("PythargBody", 20);
        Pool2(control.PythargBody, "Fire-Flesh", 4);
        control.PythargBody.AddComponent<PythargFlesh>();
        control.PythargTail = Segment2("PythargTail", 20);
        Pool2(control.PythargTail, "PythargRearFire", 4);
        control.PythargTail.AddComponent<PythargTailLazer>();
        return pytharg;
    }

    static GameObject Segment2(string name, int hits)
    {
        GameObject go = Part2(Prefab(name), 30f, hits);
        Sprite2("Shadow", go);
        Obj("Glow", go).AddComponent<Light>();
        go.AddComponent<_2dxFX_Color>();
        PythargSegment segment = go.AddComponent<PythargSegment>();
        segment.ShellDestroyed = Placeholder("PythargShellDestroyed");
        segment.Body = Placeholder("PythargFlesh");
        segment.BodyDestroyed = Placeholder("PythargBones");
        segment.ShellDestroyedPrefab = SpinOut2("PythargShell");
        segment.FleshExplosionBlastPrefab = Blast2();
        segment.DestroyedExplosionEffect = Effect2();
        segment.ExplosionBeamPrefab = Beam2();
        return go;
    }
}
