// The level scenes' enemies in the air (see LevelScene.cs): the attack director with its formation templates (patterns,
// enemies with Body and Shadow and their shot pools), the alienoid manager, hunter doors, rocket and meteorite spawners,
// spin mines, enemy mines, sentients and the shock wave manager, on the levels whose medals count them (BaseMedals.cs),
// and the surge's enemy templates. Enemies carry trigger colliders and Armour (a smart bomb's damage too), so the ship's bolts
// and the ship itself hit them; what hurts the ship by touch carries a kind SentinelCollider knows. No art: sprites are blank placeholders.
using HSGlobals;
using UnityEngine;
using Explosion = EnemyExplosion.EnemyExplosionTypes;

public static partial class Scenes
{
    static partial void AddEnemies(int level)
    {
        GameObject sound = GameObject.FindGameObjectWithTag("SoundManager");
        foreach (string fx in new[] { "Explosion5", "Explosion8", "Lazer3", "FlyBy", "AlienoidArrive", "ExplosionAlienoid",
            "HunterLaunch", "Disabled", "ExplosionHunter", "EnemyWarning", "Thud", "ExplosionTechno", "MineWarning",
            "ExplosionMine" })
            if (sound.transform.Find(fx) == null)
                Obj(fx, sound).AddComponent<AudioSource>();

        // Formations fly in every level; each pattern's points are the enemies' places about the formation's centre.
        AttackDirector director = Obj("AttackDirector", null, GameGlobals.GameObjectTags.AttackDirector).AddComponent<AttackDirector>();
        director._LeftAttackStartPositionOffset = -200f;
        director._RightAttackStartPositionOffset = 200f;
        Enemy fighter = EnemyTemplate("EnemyFighter", 50, 1, Explosion.StarRed);
        Enemy bomber = EnemyTemplate("EnemyBomber", 100, 2, Explosion.PurpleBlast);
        director._Formations = new[] {
            FormationTemplate("FormationArrow", new[] { fighter },
                Pattern("Arrow", 0, 0, -20, 15, -20, -15, -40, 30, -40, -30),
                Pattern("Line", -40, 0, -20, 0, 0, 0, 20, 0, 40, 0),
                Pattern("Column", 0, 40, 0, 20, 0, 0, 0, -20, 0, -40)),
            FormationTemplate("FormationBox", new[] { fighter, bomber },
                Pattern("Box", -15, 15, 15, 15, -15, -15, 15, -15),
                Pattern("Diamond", 0, 25, -25, 0, 25, 0, 0, -25)) };

        AlienoidManager aliens = Obj("AlienoidManager").AddComponent<AlienoidManager>();
        aliens._AvailableAlienoids.Add(AlienoidTemplate());
        GameObject wave = Prefab("ShockWave");
        wave.AddComponent<SpriteRenderer>().material = new Material(Shader.Find("ShockWave"));
        wave.AddComponent<ShockWave>()._Duration = 0.5f;
        Obj("ShockWaveManager").AddComponent<ShockWaveManager>()._ShockWavePrefab = wave;

        Hunter hunter = HunterTemplate();
        SpinnerRocket rocket = RocketTemplate();
        Meteorite meteorite = MeteoriteTemplate("Meteorite", 24f, 3);
        meteorite._ChildMeteoritePrefab = MeteoriteTemplate("MeteoriteFragment", 10f, 1);
        Sentient sentient = SentientTemplate();
        GameObject game = GameObject.FindGameObjectWithTag(GameGlobals.GameObjectTags.Game);
        SurgeManager surge = game.GetComponent<SurgeManager>();
        surge.HunterPrefab = hunter;
        surge.SentientPrefab = sentient;
        surge.SurgeRocket = rocket;
        surge.SurgeMeteorite = meteorite;

        // Hunter doors on the destroyer's hull below the flight line, one between each pair of its targets.
        Transform destroyer = GameObject.FindGameObjectWithTag(GameGlobals.GameObjectTags.Destroyer).transform;
        int targets = destroyer.childCount;
        if (level == 2 || level == 5 || level == 10)
            for (int i = 0; i + 1 < targets; i += 2)
            {
                GameObject door = Obj("HunterDoor", destroyer.gameObject);
                door.transform.position = (destroyer.GetChild(i).position + destroyer.GetChild(i + 1).position) * 0.5f + new Vector3(0f, -40f);
                door.AddComponent<SpriteRenderer>().size = new Vector2(24f, 12f);
                door.AddComponent<Animator>();
                door.AddComponent<HunterDoor>()._hunterPrefab = hunter;
            }
        // Rockets from level 3 and meteorites from level 6, as the destroyer's targets get harder.
        if (level >= 3)
            Spawner("RocketSpawner", rocket.gameObject);
        if (level >= 6)
            Spawner("MeteoriteSpawner", meteorite.gameObject);
        if (level == 10 || level == 12)
        {
            SpinMineManager mines = Obj("SpinMineManager").AddComponent<SpinMineManager>();
            mines.AllowSpawnMines = true;
            mines.SpinMinePrefab = SpinMineTemplate();
        }
        if (level == 7)
        {
            GameObject blast = Prefab("MineBlast");
            blast.AddComponent<SpriteRenderer>().size = new Vector2(40f, 40f);
            Trigger(blast, 40f, 40f);
            blast.AddComponent<CauseSentinelDamage>();
            ExplosionEffect blastEffect = blast.AddComponent<ExplosionCircleBlastAnimator>();
            for (int i = 0; i < 6; i++)
            {
                GameObject mine = Obj("EnemyMine");
                mine.transform.position = new Vector3(ShipStartX + 500f + 200f * i, i % 2 == 0 ? 40f : -40f);
                mine.AddComponent<SpriteRenderer>().size = new Vector2(12f, 12f);
                mine.AddComponent<Animator>();
                EnemyMine control = mine.AddComponent<EnemyMine>();
                control.ExplosionBlastPrefab = blastEffect;
                control.DestroyedSprite = Placeholder("EnemyMineDestroyed");
            }
        }
        // Level 6's two battle orbs each release two sentients at half damage; level 11 has three waiting.
        GameplayManager gameplay = game.GetComponent<GameplayManager>();
        if (level == 6)
            gameplay._Level6Boss.GetComponent<BattleOrb>()._sentientPrefab = sentient.gameObject;
        if (level == 11)
            for (int i = 0; i < 3; i++)
                Object.Instantiate(sentient).transform.position = new Vector3(ShipStartX + 700f + 500f * i, i == 1 ? -50f : 50f);
    }

    /// An enemy in the air: on the enemies' layer, a trigger collider, a sprite of the given size and the Body and
    /// Shadow children its scripts turn.
    static GameObject Flyer(string name, float size, bool shadowScript = false)
    {
        GameObject go = Prefab(name);
        go.layer = (int)GameGlobals.GameLayers.EnemyFlight;
        Trigger(go, size, size);
        Obj("Body", go).AddComponent<SpriteRenderer>().size = new Vector2(size, size);
        GameObject shadow = Obj("Shadow", go);
        shadow.AddComponent<SpriteRenderer>().size = new Vector2(size, size);
        if (shadowScript)
            shadow.AddComponent<EnemyShadow>();
        return go;
    }

    /// A formation's enemy: armour, the hit animator and a pool of shots it fires at the ship ahead.
    static Enemy EnemyTemplate(string name, int score, int hits, Explosion explosion)
    {
        GameObject go = Flyer(name, 14f);
        Armoured(go, hits);
        go.AddComponent<Animator>();
        GameObject shot = Prefab("EnemyFire");
        shot.layer = (int)GameGlobals.GameLayers.EnemyFlight;
        shot.AddComponent<SpriteRenderer>().size = new Vector2(6f, 2f);
        shot.AddComponent<Rigidbody2D>();
        Trigger(shot, 6f, 2f);
        shot.AddComponent<EnemyFire>();
        Pool(go, shot, 3);
        Enemy enemy = go.AddComponent<Enemy>();
        enemy._HitScore = score;
        enemy._ExplosionType = explosion;
        return enemy;
    }

    /// A formation pattern: one child per enemy place, at the given x, y pairs.
    static FormationPattern Pattern(string name, params float[] points)
    {
        GameObject go = Prefab("Pattern" + name);
        for (int i = 0; i + 1 < points.Length; i += 2)
            Obj("Point", go).transform.localPosition = new Vector3(points[i], points[i + 1]);
        return go.AddComponent<FormationPattern>();
    }

    static Formation FormationTemplate(string name, Enemy[] enemies, params FormationPattern[] patterns)
    {
        Formation formation = Prefab(name).AddComponent<Formation>();
        formation._EnemyTypes = enemies;
        formation._PatternTypes = patterns;
        return formation;
    }

    /// The alienoid: shot, it scores and sets the multiplier to its maximum; it explodes in its own animation.
    static Alienoid AlienoidTemplate()
    {
        GameObject go = Prefab("Alienoid");
        go.layer = (int)GameGlobals.GameLayers.EnemyFlight;
        go.AddComponent<SpriteRenderer>().size = new Vector2(20f, 20f);
        Trigger(go, 20f, 20f);
        Alienoid alienoid = go.AddComponent<Alienoid>();
        alienoid._HitScore = 500;
        alienoid._explosion = Effect<ExplosionAlienoidAnimator>("AlienoidExplosion", "Animator_Done", 0.5f).GetComponent<ExplosionAlienoidAnimator>();
        return alienoid;
    }

    /// The hunter that a door releases: a body that steers at the ship, three hits to kill, two energy off by contact.
    static Hunter HunterTemplate()
    {
        GameObject go = Flyer("Hunter", 16f);
        go.AddComponent<SpriteRenderer>().size = new Vector2(16f, 16f);
        go.AddComponent<Rigidbody2D>();
        go.AddComponent<Animator>();
        Armoured(go, 3);
        Hunter hunter = go.AddComponent<Hunter>();
        hunter.HitScore = 500;
        hunter.HitAmount = 2;
        return hunter;
    }

    static SpinnerRocket RocketTemplate()
    {
        GameObject go = Prefab("SpinnerRocket");
        go.layer = (int)GameGlobals.GameLayers.EnemyFlight;
        go.AddComponent<SpriteRenderer>().size = new Vector2(24f, 8f);
        Trigger(go, 24f, 8f);
        GameObject shadow = Obj("Shadow", go);
        shadow.AddComponent<SpriteRenderer>();
        shadow.AddComponent<EnemyShadow>();
        return go.AddComponent<SpinnerRocket>();
    }

    static Meteorite MeteoriteTemplate(string name, float size, int hits)
    {
        GameObject go = Prefab(name);
        go.layer = (int)GameGlobals.GameLayers.EnemyFlight;
        go.AddComponent<SpriteRenderer>().size = new Vector2(size, size);
        Trigger(go, size, size);
        Armoured(go, hits);
        return go.AddComponent<Meteorite>();
    }

    static GameObject Spawner(string name, GameObject template)
    {
        GameObjectSpawner spawner = Obj(name).AddComponent<GameObjectSpawner>();
        spawner.GameObjectPrefab = template;
        spawner.AllowSpawn = true;
        return spawner.gameObject;
    }

    /// A spin mine: one hit to kill, hurts by contact; its animator sets off the spikes.
    static GameObject SpinMineTemplate()
    {
        GameObject go = Flyer("SpinMine", 16f);
        go.AddComponent<Animator>();
        Armoured(go, 1);
        go.AddComponent<CauseSentinelDamage>();
        go.AddComponent<SpinMine>()._ExplosionType = Explosion.StarRed;
        return go;
    }

    /// A sentient: a body that lunges at the ship, with the colour mask its hits flash and the beams it dies in.
    static Sentient SentientTemplate()
    {
        GameObject go = Flyer("Sentient", 20f);
        go.transform.Find("Body").gameObject.AddComponent<_2dxFX_Color>().enabled = false;
        go.AddComponent<Rigidbody2D>();
        Armoured(go, 5);
        go.AddComponent<CauseSentinelDamage>();
        GameObject beam = Prefab("SentientBeam");
        beam.AddComponent<SpriteRenderer>();
        beam.AddComponent<AudioSource>();
        beam.AddComponent<ExplosionBeamAnimator>();
        Sentient sentient = go.AddComponent<Sentient>();
        sentient.ExplosionBeamPrefab = beam;
        return sentient;
    }
}
