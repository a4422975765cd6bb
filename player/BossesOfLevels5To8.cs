// The bosses of levels 5-8 (see Scenes.cs): each level's boss template under the inactive prefab holder, set
// on GameplayManager, with the parts, children and templates its code looks up without a check, and the scene objects
// its entrance needs. Parts that carry Armour take the ship's bolts; every part hurts the ship by contact.
using UnityEngine;
using Tags = HSGlobals.GameGlobals.GameObjectTags;

public static partial class Scenes
{
    static partial void AddBossesOfLevels5To8(int level)
    {
        if (level < 5 || level > 8)
            return;
        GameplayManager game = GameObject.FindGameObjectWithTag(Tags.Game).GetComponent<GameplayManager>();
        BossSounds("Thud", "ExplosionCrunch", "ExplosionLong", "ExplosionBig", "ExplosionTechno", "ExplosionMine", "ExplosionHunter",
            "Explosion3", "Explosion6", "Explosion8", "Explosion9", "Lazer2", "Lazer3", "Lazer5", "Lazer6", "LazerSwirl", "SirenAlert");
        switch (level)
        {
            case 5:
                SaucerDoor(0f);
                game._Level5BossA = Sauceroid();
                game._Level5BossB = Viper();
                break;
            case 6:
                game._Level6Boss = Orb();
                break;
            case 7:
                game._Level7Boss = Energizer();
                break;
            case 8:
                game._Level8Boss = Pytharg();
                break;
        }
    }

    /// Level 5's viper: the root's Armour takes one hit from the shell's end and one from the body's; the body and its
    /// shadow show when the shell is gone, and the body fires in pairs.
    static GameObject Viper()
    {
        GameObject viper = Prefab("Viper");
        viper.AddComponent<SpriteRenderer>();
        viper.AddComponent<Armour>()._HitsToKill = 2;
        viper.AddComponent<ViperControl>();
        GameObject shell = BossPart(Obj("Shell", viper), 40f, 20);
        ViperShell viperShell = shell.AddComponent<ViperShell>();
        viperShell._ShellDestroyedPrefab = SpinOutPrefab("ViperShellDestroyed");
        viperShell._destroyedExplosionPrefab = BurstPrefab();
        BossSprite("ShellShadow", viper);
        GameObject body = BossPart(Obj("Body", viper), 30f, 20);
        FirePool(body, "EnemyFire", 6);
        ViperBody viperBody = body.AddComponent<ViperBody>();
        viperBody._destroyedExplosionPrefab = viperShell._destroyedExplosionPrefab;
        viperBody._destroyedExplosionEffect = EffectPrefab();
        viperBody._explosionEffectPrefab = BlastPrefab();
        body.SetActive(false);
        BossSprite("BodyShadow", viper).SetActive(false);
        return viper;
    }

    /// Level 6's orb (spawned twice): the Body child is its art.
    static GameObject Orb()
    {
        GameObject orb = BossPart(Prefab("BattleOrb"), 50f, 40);
        BossGauge(orb);
        BossSprite("Body", orb);
        BattleOrb control = orb.AddComponent<BattleOrb>();
        control._explosionCirclePrefab = BlastPrefab();
        return orb;
    }

    /// Level 7's energizer: two shells (one mirrored) to break first, then the eye and the two side cannons come up;
    /// the root's Armour counts the sections, and the root fires curling shots behind it.
    static GameObject Energizer()
    {
        GameObject energizer = Prefab("Energizer");
        energizer.AddComponent<Armour>();
        FirePool(energizer, "EnemyFireCurl", 6);
        BossPart(Obj("Body", energizer), 60f);
        for (int i = 0; i < 2; i++)
        {
            GameObject shell = BossPart(Obj("Shell", energizer), 30f, 20);
            shell.transform.localPosition = new Vector3(0f, i == 0 ? 20f : -20f);
            shell.transform.localScale = new Vector3(1f, i == 0 ? 1f : -1f, 1f);
            shell.AddComponent<_2dxFX_Color>();
            shell.AddComponent<EnergizerShell>();
            shell.AddComponent<ExplosionSpinOut>().enabled = false;
        }
        for (int i = 0; i < 2; i++)
        {
            GameObject cannon = BossPart(Obj("SideCannon", energizer), 20f, 10);
            cannon.GetComponent<Collider2D>().enabled = false;
            cannon.AddComponent<Animator>();
            FirePool(cannon, "EnemyFire", 4);
            cannon.AddComponent<SideCannon>()._destroyedExplosionPrefab = BurstPrefab();
            cannon.SetActive(false);
        }
        GameObject eye = BossPart(Obj("Eye", energizer), 20f, 20);
        eye.GetComponent<Collider2D>().enabled = false;
        eye.AddComponent<_2dxFX_Color>();
        FirePool(eye, "EnemyFire", 4);
        eye.AddComponent<EnergizerEye>();
        EnergizerControl control = energizer.AddComponent<EnergizerControl>();
        control._destroyedExplosionEffect = EffectPrefab();
        control.ExplosionBlastPrefab = BlastPrefab();
        return energizer;
    }

    /// Level 8's pytharg: head, body and tail segment templates with their shadow and glow children; the head fires
    /// long beams ahead, the body flesh fires when hit, the tail fires behind.
    static GameObject Pytharg()
    {
        GameObject pytharg = Prefab("Pytharg");
        pytharg.AddComponent<Armour>();
        PythargControl control = pytharg.AddComponent<PythargControl>();
        control.PythargHead = Segment("PythargHead", 0);
        FirePool(control.PythargHead, "FireLong", 4);
        control.PythargHead.AddComponent<PythargFrontLazer>();
        control.PythargBody = Segment("PythargBody", 20);
        FirePool(control.PythargBody, "Fire-Flesh", 4);
        control.PythargBody.AddComponent<PythargFlesh>();
        control.PythargTail = Segment("PythargTail", 20);
        FirePool(control.PythargTail, "PythargRearFire", 4);
        control.PythargTail.AddComponent<PythargTailLazer>();
        return pytharg;
    }

    static GameObject Segment(string name, int hits)
    {
        GameObject go = BossPart(Prefab(name), 30f, hits);
        BossSprite("Shadow", go);
        Obj("Glow", go).AddComponent<Light>();
        go.AddComponent<_2dxFX_Color>();
        PythargSegment segment = go.AddComponent<PythargSegment>();
        segment.ShellDestroyed = Placeholder("PythargShellDestroyed");
        segment.Body = Placeholder("PythargFlesh");
        segment.BodyDestroyed = Placeholder("PythargBones");
        segment.ShellDestroyedPrefab = SpinOutPrefab("PythargShell");
        segment.FleshExplosionBlastPrefab = BlastPrefab();
        segment.DestroyedExplosionEffect = EffectPrefab();
        segment.ExplosionBeamPrefab = BeamPrefab();
        return go;
    }
}
