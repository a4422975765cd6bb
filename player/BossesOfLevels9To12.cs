// The bosses of levels 9-12 (see Scenes.cs): each level's boss template under the prefab holder, set on the
// GameplayManager's boss field, with the parts, children and templates its scripts look up, and the scene objects its
// entrance needs. Shots are pooled EnemyFire; parts that carry Armour take the ship's bolts, and the boss's hulls
// carry CauseSentinelDamage, so touching them hurts the ship.
using UnityEngine;
using Side = HSGlobals.GameGlobals.HorizontalDirection;

public static partial class Scenes
{
    static partial void AddBossesOfLevels9To12(int level)
    {
        GameplayManager game = GameObject.FindGameObjectWithTag(HSGlobals.GameGlobals.GameObjectTags.Game).GetComponent<GameplayManager>();
        switch (level)
        {
            case 9:
                game._Level9Boss = Spirok();
                Sounds("BladeClank", "Thud", "ExplosionLong", "Eliminated", "Explosion8", "RobotEngage", "Lazer5", "BeamEngage");
                break;
            case 10:
                game._Level10Boss = Blasterax();
                Sounds("Thud", "Eliminated", "Explosion8", "ExplosionBase", "ExplosionBig", "Lazer5", "Lazer6");
                break;
            case 11:
                game._Level11Boss = Spiders();
                Sounds("Thud", "ExplosionDestructBeam");
                break;
            case 12:
                game._Level12Boss = Mechoid();
                Sounds("Thud", "ExplosionLong", "Explosion8", "LazerMechoidBlaster", "AlienoidScream", "AlienoidHit", "ExplosionTechno", "Lazer7");
                break;
        }
    }

    /// The boss's sounds under the sound manager.
    static void Sounds(params string[] names)
    {
        GameObject sound = GameObject.FindGameObjectWithTag("SoundManager");
        foreach (string name in names)
            Obj(name, sound).AddComponent<AudioSource>();
    }

    /// A boss part: a sprite of the given size, a trigger box over it (so a contact names the part, not the body it
    /// rides on), an Armour if hits > 0, and CauseSentinelDamage if touching it hurts the ship.
    static GameObject Part(string name, GameObject parent, float w, float h, int hits, bool hurts = true)
    {
        return Hull(Obj(name, parent), w, h, hits, hurts);
    }

    static GameObject Hull(GameObject go, float w, float h, int hits, bool hurts = true)
    {
        go.AddComponent<SpriteRenderer>().size = new Vector2(w, h);
        BoxCollider2D box = go.AddComponent<BoxCollider2D>();
        box.size = new Vector2(w, h);
        box.isTrigger = true;
        if (hits > 0)
            go.AddComponent<Armour>()._HitsToKill = hits;
        if (hurts)
            go.AddComponent<CauseSentinelDamage>();
        return go;
    }

    /// A pooled enemy shot template (the pools look it up by name).
    static GameObject Shot(string name)
    {
        GameObject shot = Prefab(name);
        shot.AddComponent<SpriteRenderer>().size = new Vector2(12f, 4f);
        shot.AddComponent<BoxCollider2D>().isTrigger = true;
        shot.AddComponent<Rigidbody2D>();
        shot.AddComponent<EnemyFire>();
        return shot;
    }

    /// An explosion template: a circle blast if the code colours it, else the plain effect.
    static ExplosionEffect Blast(string name, bool circle)
    {
        GameObject go = Prefab(name);
        go.AddComponent<SpriteRenderer>();
        return circle ? go.AddComponent<ExplosionCircleBlastAnimator>() : go.AddComponent<ExplosionEffect>();
    }

    /// The explosion beam template (its default sound needs the AudioSource).
    static GameObject ExplosionBeam()
    {
        GameObject go = Prefab("ExplosionBeam");
        go.AddComponent<SpriteRenderer>();
        go.AddComponent<AudioSource>();
        go.AddComponent<ExplosionBeamAnimator>();
        return go;
    }

    /// Level 9 (3C): Spirok. Blades on the spinning body take hits first; with all of them gone the body opens to
    /// bolts and the lazer guns slide out, and at BeamStartDamagePercent the beam guns. The root's Armour (no
    /// collider) sums its parts' hits and counts each hit on them.
    static GameObject Spirok()
    {
        GameObject boss = Prefab("Spirok");
        boss.AddComponent<Rigidbody2D>();
        boss.AddComponent<Armour>();
        SpirokControl control = boss.AddComponent<SpirokControl>();
        control._destroyedExplosionBurst = Blast("ExplosionBurst", false);
        control._destroyedExplosionCircleBlast = Blast("ExplosionCircleBlast", true);

        GameObject body = Part("Body", boss, 80f, 80f, 30);
        body.AddComponent<_2dxFX_Color>().enabled = false;
        body.AddComponent<SpirokBody>();
        GameObject shadow = Obj("Shadow", boss);
        shadow.AddComponent<SpriteRenderer>();
        for (int i = 0; i < 2; i++)
        {
            GameObject blade = Part("Blade" + i, body, 40f, 16f, 10);
            blade.transform.localPosition = new Vector3(i == 0 ? 55f : -55f, 0f);
            blade.AddComponent<_2dxFX_Color>().enabled = false;
            blade.AddComponent<SpirokBlade>();
            blade.AddComponent<ExplosionSpinOut>().enabled = false;
            Obj("Blade" + i, shadow).transform.localPosition = blade.transform.localPosition;
        }

        GameObject lazer = Prefab("SpirokLazer");
        lazer.AddComponent<SpriteRenderer>().size = new Vector2(20f, 8f);
        Pool(lazer, Shot("FireWide"), 4);
        lazer.AddComponent<SpirokLazer>();
        control.LazerGunPrefab = lazer;

        GameObject beam = Prefab("SpirokBeam");
        beam.AddComponent<SpirokBeamLazer>();
        GameObject bolt = Obj("PlasmaBolt", beam);
        bolt.AddComponent<SpriteRenderer>();
        bolt.AddComponent<BoxCollider2D>().isTrigger = true;
        bolt.AddComponent<EnemyPlasmaBolt>();
        control.BeamGunPrefab = beam;
        return boss;
    }

    /// Level 10 (4A): Blasterax. One hull with its Armour on the root; front (FireStriped) and rear (FireLong) pools,
    /// the beam pair it attaches in its beam state, and the smoke it shows when badly hit.
    static GameObject Blasterax()
    {
        GameObject boss = Prefab("Blasterax");
        boss.AddComponent<Rigidbody2D>();
        Hull(boss, 60f, 50f, 60);
        Pool(boss, Shot("FireStriped"), 6);
        Pool(boss, Shot("FireLong"), 6);
        BlasteraxControl control = boss.AddComponent<BlasteraxControl>();
        control.DestroyedExplosionEffect = Blast("ExplosionCircleBlast", true);
        control.DestroyedExplosionEffect2 = Blast("ExplosionBurst", false);
        control.ExplosionStar4 = Prefab("ExplosionStar4");

        GameObject body = Obj("Body", boss);
        body.AddComponent<SpriteRenderer>().size = new Vector2(60f, 50f);
        body.AddComponent<_2dxFX_Color>().enabled = false;
        Obj("Trail", body).AddComponent<TrailRenderer>();
        Obj("Shadow", boss).AddComponent<SpriteRenderer>();
        Obj("Smoke", boss).AddComponent<ParticleSystem>();

        GameObject beam = Prefab("BlasteraxBeam");
        beam.AddComponent<SpriteRenderer>().size = new Vector2(200f, 6f);
        beam.AddComponent<BoxCollider2D>().isTrigger = true;
        beam.AddComponent<CauseSentinelDamage>();
        control.BeamPrefab = beam;
        return boss;
    }

    /// Level 11 (4B): the spider nest. Its Armour's hits are the number of spiders it sends out of the doors (tagged
    /// SpiderDoor; door 0 is the floating end door) and it takes one for each spider destroyed.
    static GameObject Spiders()
    {
        for (int i = 0; i < 3; i++)
        {
            GameObject door = Obj("SpiderDoor" + i, null, HSGlobals.GameGlobals.GameObjectTags.SpiderDoors);
            door.transform.position = new Vector3(175f, 60f * (i - 1), 1f);
            door.AddComponent<SpriteRenderer>();
            door.AddComponent<SpiderDoor>();
        }

        GameObject nest = Prefab("SpiderManager");
        nest.AddComponent<Armour>()._HitsToKill = 8;
        SpiderManager manager = nest.AddComponent<SpiderManager>();
        GameObject spider = Hull(Prefab("Spider"), 24f, 24f, 3);
        Spider crawler = spider.AddComponent<Spider>();
        crawler.ExplosionBeamPrefab = ExplosionBeam();
        GameObject legs = Obj("Body", spider);
        legs.AddComponent<SpriteRenderer>();
        legs.AddComponent<_2dxFX_Color>().enabled = false;
        Obj("Shadow", spider).AddComponent<SpriteRenderer>();
        manager.SpiderPrefab = crawler;
        return nest;
    }

    /// Level 12 (5A): Mechoid. Its blasters (Armour, MechoidBolt pool) hang on the body; when all are destroyed it
    /// rises out of view and the AlienoidMaster takes its place; the root's one hit is taken when that dies.
    static GameObject Mechoid()
    {
        GameObject boss = Prefab("Mechoid");
        boss.AddComponent<Armour>()._HitsToKill = 1;
        MechoidControl control = boss.AddComponent<MechoidControl>();
        control._destroyedExplosionEffect = Blast("ExplosionBurst", false);
        GameObject body = Part("Body", boss, 120f, 160f, 0);
        Obj("Shield", body).AddComponent<SpriteRenderer>();
        ExplosionEffect blast = Blast("ExplosionCircleBlast", true);
        GameObject bolt = Shot("MechoidBolt");
        for (int i = 0; i < 4; i++)
        {
            GameObject blaster = Part("Blaster" + i, body, 30f, 20f, 15);
            blaster.transform.localPosition = new Vector3(i % 2 == 0 ? -75f : 75f, i < 2 ? 40f : -40f);
            blaster.AddComponent<Explodable>();
            blaster.AddComponent<BlasterMove>();
            Pool(blaster, bolt, 3);
            BlasterControl gun = blaster.AddComponent<BlasterControl>();
            gun.FacingDirection = i % 2 == 0 ? Side.Left : Side.Right;
            gun._destroyedExplosionEffect = blast;
        }

        GameObject alien = Hull(Prefab("AlienoidMaster"), 70f, 70f, 40);
        alien.AddComponent<Rigidbody2D>();
        alien.AddComponent<ColourCycle>();
        Pool(alien, Shot("Lazer-Line"), 8);
        Pool(alien, Shot("Fire-Alien"), 6);
        alien.AddComponent<AlienoidFlesh>();
        AlienoidMaster master = alien.AddComponent<AlienoidMaster>();
        master.ExplosionBeamPrefab = ExplosionBeam();
        master.DestroyedExplosionEffect = Blast("ExplosionBurst", false);
        control.AlienoidMasterPrefab = alien;
        return boss;
    }
}
