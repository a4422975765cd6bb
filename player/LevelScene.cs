// The level scenes Level01..Level12: one common setup (camera, sound, curtains, fader, world, Game with its managers,
// GamePrefabs, the destroyer with its ground targets, the ship, the HUD) with per-level parts keyed on the player's
// CurrentLevel, as the scripts read it. The other parts (menus, bosses, enemies, defences, power-ups) come through the
// hooks in Scenes.cs, called once the common objects exist. No art: sprites are blank placeholders.
using HSGlobals;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static partial class Scenes
{
    /// The ship's start, left of the first target, on the flight line (y 0) where the targets sit.
    public const float ShipStartX = -500f;

    static partial void RegisterLevels()
    {
        for (int level = 1; level <= 12; level++)
            SceneManager.Register(string.Format("Level{0:00}", level), BuildLevel);
    }

    static void BuildLevel()
    {
        int level = PlayerSettingManager.Instance.Player(GameGlobals.PlayerNumber).CurrentLevel;
        LevelBasics();
        World(level);
        GameObject game = Obj("Game", null, "Game");
        GameplayManager manager = game.AddComponent<GameplayManager>();
        game.AddComponent<SurgeManager>();
        SurgePools(Obj("SurgePooler", game));
        GamePrefabs prefabs = LevelPrefabs();
        manager.GameOverZoomPercent = 50f;
        manager._SentinelExplosionPrefab = prefabs.DestroyedExplosionPrefab;
        manager._SentinelExplosion2Prefab = prefabs.ExplosionStar4;
        Destroyer(level);
        Ship();
        GameObject hud = Hud();

        AddLevelMenus(hud);
        AddBossesOfLevels1To4(level);
        AddBossesOfLevels5To8(level);
        AddBossesOfLevels9To12(level);
        AddEnemies(level);
        AddDefences(level);
        AddPowerUps(level);
        SurgeParts();
    }

    /// Main camera (orthographic, follows the ship), sound manager with the level's sounds, curtains and the fader.
    static void LevelBasics()
    {
        GameObject cam = Obj("Main Camera", null, "MainCamera");
        cam.AddComponent<Camera>();
        cam.AddComponent<Shake>();
        cam.AddComponent<GameCamera>();
        cam.AddComponent<GraphicsOption>();
        cam.transform.position = new Vector3(ShipStartX, 0f, -20f);

        GameObject sound = Obj("SoundManager", null, "SoundManager");
        sound.AddComponent<MusicPlayer>();
        sound.AddComponent<SoundFxPlayer>();
        foreach (string track in new[] { "MusicGameplay01", "MusicGameplay02", "MusicGameplay03", "MusicGameplay04",
            "MusicGameplay05", "MusicBoss01", "MusicBoss02" })
            Music(sound, track);
        foreach (string fx in new[] { "WarpIn", "SpeechEngageDestroyer", "SpeechSurge", "SpeechBossRun", "Celebrate2",
            "SpeechGuardianDetected", "EngineWarp", "ZoomOut", "Explosion3", "Explosion5", "FlipDodge", "Thud2", "Thud3",
            "Explosion4", "ExplosionSentryHit", "SpeechMaximumMultiplier", "SpeechEnergyCritical", "EnergyRestore", "LevelCleared",
            "SurgeDread", "SpeechGameOver", "ScoreUp", "BestTime", "NoBest", "EnergyWarning", "EnergyLow" })
            Obj(fx, sound).AddComponent<AudioSource>();

        GameObject curtains = Obj("Curtains", null, "Curtains");
        curtains.AddComponent<Image>();
        curtains.AddComponent<CurtainRender>();
        Fader();
        SystemPrompt();
        ControllerGuard();
    }

    /// The world: its boundaries set the width (wider for later levels); the ship wraps round between them.
    static void World(int level)
    {
        GameObject world = Obj("GameWorld");
        GameWorld gw = world.AddComponent<GameWorld>();
        gw.VerticalBounds = 80f;
        float half = WorldHalfWidth(level);
        Obj("LevelBoundaryLeft", world).transform.position = new Vector3(-half, 0f);
        Obj("LevelBoundaryRight", world).transform.position = new Vector3(half, 0f);
    }

    /// The surge pools, found by their templates' names; SurgeParts (Survival.cs) sizes them.
    static void SurgePools(GameObject pooler)
    {
        foreach (string name in new[] { "Horde", "AlienoidSurge" })
        {
            GameObject template = Prefab(name);
            template.AddComponent<SpriteRenderer>();
            if (name == "Horde")
                template.AddComponent<Horde>();
            else
                template.AddComponent<AlienoidSurge>();
            Pool(pooler, template, 0);
        }
    }

    /// A pool of copies of the template on its owner (PoolBuilder makes them at Start).
    static void Pool(GameObject owner, GameObject template, int size)
    {
        PoolBuilder pool = owner.AddComponent<PoolBuilder>();
        pool._poolabeGameObject = template;
        pool._poolSize = size;
    }

    /// A trigger box collider of the given size.
    static BoxCollider2D Trigger(GameObject go, float width, float height)
    {
        BoxCollider2D box = go.AddComponent<BoxCollider2D>();
        box.size = new Vector2(width, height);
        box.isTrigger = true;
        return box;
    }

    /// GamePrefabs with the explosion templates that hits and kills instantiate.
    static GamePrefabs LevelPrefabs()
    {
        GamePrefabs prefabs = Obj("GamePrefabs").AddComponent<GamePrefabs>();
        prefabs.ExplosionObject = Effect<GroundExplosion>("GroundExplosion", "Animator_Done", 0.5f);
        prefabs.EnemyExplosionPrefab = Effect<EnemyExplosion>("EnemyExplosion", "Animator_Done", 0.5f,
            System.Enum.GetNames(typeof(EnemyExplosion.EnemyExplosionTypes)));
        prefabs.SaucerShellExplosionPrefab = Effect<SaucerShellExplosion>("SaucerShellExplosion", "Animator_Done", 0.5f, "AnimateExplosion");
        prefabs.DestroyedExplosionPrefab = Effect<ExplosionHyper>("DestroyedExplosion", "Animator_Done", 1f);
        prefabs.ExplosionStar4 = Effect<ExplosionParticles>("ExplosionStar4", "Animator_Done", 1f);
        prefabs.WarpInBolt = Effect<WarpInBolt>("WarpInBolt", "Animator_DestoryWarpObject", 0.4f, "Start");
        return prefabs;
    }

    /// An animated effect template: a sprite, an animator whose clip (the one it starts with, or each trigger's)
    /// sends the message after the given seconds, and the effect's script T.
    static GameObject Effect<T>(string name, string message, float seconds, params string[] triggers) where T : Component
    {
        GameObject go = Prefab(name);
        go.AddComponent<SpriteRenderer>();
        Animator animator = go.AddComponent<Animator>();
        if (triggers.Length == 0)
            animator.AddClipEvent(null, message, seconds);
        foreach (string trigger in triggers)
            animator.AddClipEvent(trigger, message, seconds);
        go.AddComponent<T>();
        return go;
    }

    /// The destroyer and its ground targets, spread ahead of the ship on the flight line; later levels have more,
    /// closer together and harder.
    static void Destroyer(int level)
    {
        GameObject destroyer = Obj("Destroyer", null, "Destroyer");
        GameObject smoke = Prefab("SmokeTracker");
        GameObject particles = Obj("Smoke", smoke);
        particles.AddComponent<ParticleSystem>();
        particles.AddComponent<F5SPParticleSystemMultiplier>();
        destroyer.AddComponent<DestructSequence>().SmokeTrackerPrefab = smoke.AddComponent<SmokeTracker>();
        int count = TargetCount(level);
        float spacing = TargetSpacing(level);
        for (int i = 0; i < count; i++)
            Target(destroyer, "Target" + (i + 1), new Vector3(ShipStartX + 350f + spacing * i, 0f), 1 + level / 5);
    }

    static float WorldHalfWidth(int level) { return 700f + 50f * level; }

    static int TargetCount(int level) { return 4 + (level + 1) / 3; }

    /// The gap between the ground targets, narrower in later levels, and narrow enough that the last target (and so the
    /// doors and defences between them) stands inside the world's right boundary, 10 short of it.
    static float TargetSpacing(int level)
    {
        return Mathf.Min(300f - 10f * level, (WorldHalfWidth(level) - 10f - (ShipStartX + 350f)) / (TargetCount(level) - 1));
    }

    /// A ground target: level object, armour (a smart bomb's damage too), sprite, box collider and its target marker.
    public static GameObject Target(GameObject destroyer, string name, Vector3 position, int hitsToKill)
    {
        GameObject target = Obj(name, destroyer, "LevelObject");
        target.transform.position = position;
        target.AddComponent<SpriteRenderer>().sprite = Placeholder(name);
        target.AddComponent<BoxCollider2D>().size = new Vector2(24f, 24f);
        Armoured(target, hitsToKill);
        LevelObject lo = target.AddComponent<LevelObject>();
        lo._HitScore = 250;
        lo._typeName = "FurnitureEnemyStatic";
        GameObject marker = Obj("TargetDisplay", target);
        marker.transform.localPosition = Vector3.zero;
        marker.AddComponent<SpriteRenderer>();
        marker.AddComponent<TargetDisplay>();
        return target;
    }

    /// Armour with the hits that destroy it, and the smart bomb's damage to that armour.
    static void Armoured(GameObject go, int hitsToKill)
    {
        go.AddComponent<Armour>()._HitsToKill = hitsToKill;
        go.AddComponent<SmartBombDamage>();
    }
}
