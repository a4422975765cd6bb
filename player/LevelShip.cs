// The level scene's ship (tag Sentinel) and the HUD camera (tag HUD), see LevelScene.cs.
using HSGlobals;
using UnityEngine;

public static partial class Scenes
{
    /// The ship on the flight line with its motion, input, warp, render, collider and weapon; children: thruster,
    /// thrust trail pool, engine boost, shadow and the lazer with its pool of bolts.
    static GameObject Ship()
    {
        GameObject ship = Obj("Sentinel", null, "Sentinel");
        ship.layer = (int)GameGlobals.GameLayers.Sentinel;
        ship.transform.position = new Vector3(ShipStartX, 0f);
        ship.AddComponent<Rigidbody2D>();
        ship.AddComponent<SpriteRenderer>();
        ship.AddComponent<BoxCollider2D>().size = new Vector2(30f, 12f);
        Animator clips = ship.AddComponent<Animator>();
        clips.AddClipEvent("WarpIn", "Animation_WarpInDone", 0.5f);
        clips.AddClipEvent("WarpOut", "Animation_WarpOutDone", 0.35f);
        ship.AddComponent<SentinelActions>();
        ship.AddComponent<SentinelInput>();
        SentinelMotion motion = ship.AddComponent<SentinelMotion>();
        motion._FlipSwirl = Prefab("FlipSwirl").AddComponent<SpriteRenderer>().gameObject.AddComponent<Swirl>();
        motion._DodgeSwirl = Prefab("DodgeSwirl").AddComponent<SpriteRenderer>().gameObject.AddComponent<Swirl>();
        SentinelWarp warp = ship.AddComponent<SentinelWarp>();
        warp.WarpZoomPrefab = Prefab("WarpZoom").AddComponent<SpriteRenderer>().gameObject.AddComponent<SentinelWarpZoom>();
        warp.WarpBeamInPrefab = Effect<BeamFx>("WarpBeamIn", "Animator_Done", 0.5f);
        warp.WarpInPrefab = Effect<WarpFX>("WarpIn", "Animator_DestoryWarpObject", 0.4f, "Start");
        warp.NumberOfWaveFronts = 3;
        warp.WarpInStartOffset = -60f;
        warp.WarpInStepOffset = 20f;
        warp.DelayIncrease = 0.05f;
        SentinelRender render = ship.AddComponent<SentinelRender>();
        render._Right = render._Left = Placeholder("Sentinel");
        render._ShellRight = render._ShellLeft = Placeholder("SentinelShell");
        render._HitRight = Placeholder("SentinelHit");
        render._FlipRightToLeft = Frames("Flip", 9);
        render._FlipLeftToRight = Frames("Flip", 9);
        render._SpinRight = Frames("Spin", 9);
        ship.AddComponent<SentinelCollider>();
        ship.AddComponent<WeaponControl>();

        Obj("Thruster", ship).AddComponent<SpriteRenderer>();
        GameObject trail = Prefab("ThrustTrail");
        trail.AddComponent<Animator>().AddClipEvent("Start", "Animator_Complete", 0.3f);
        trail.AddComponent<AudioSource>();
        trail.AddComponent<ThrustTrailFX>();
        Pool(Obj("ThrustPooler", ship), trail, 10);
        GameObject boost = Obj("EngineBoost", ship);
        boost.AddComponent<Animator>();
        boost.AddComponent<AudioSource>();
        boost.AddComponent<EngineBoostFX>();
        GameObject hot = Obj("WarpOutHot", ship);
        hot.AddComponent<SpriteRenderer>();
        hot.AddComponent<_2dxFX_Additive>();
        hot.AddComponent<WarpOutHotGlow>();
        GameObject shadow = Obj("Shadow", ship);
        shadow.AddComponent<SpriteRenderer>();
        shadow.AddComponent<Shadow>();

        GameObject lazer = Obj("Lazer", ship);
        lazer.transform.localPosition = new Vector3(10f, 0f);
        GameObject bolt = Prefab("LazerBolt");
        bolt.layer = (int)GameGlobals.GameLayers.SentinelFire;
        bolt.AddComponent<SpriteRenderer>();
        bolt.AddComponent<TrailRenderer>();
        bolt.AddComponent<Rigidbody2D>();
        BoxCollider2D boltCollider = bolt.AddComponent<BoxCollider2D>();
        boltCollider.size = new Vector2(12f, 2f);
        boltCollider.isTrigger = true;
        Obj("Lazer2Trail", bolt).AddComponent<TrailRenderer>();
        Lazer gun = lazer.AddComponent<Lazer>();
        gun._LazerBoltPrefab = bolt.AddComponent<LazerBolt>();
        gun.SingleLazerSprite = Placeholder("LazerSingle");
        gun.DualLazerSprite = Placeholder("LazerDual");
        Pool(lazer, bolt, 10);
        lazer.AddComponent<AudioSource>();
        return ship;
    }

    static Sprite[] Frames(string name, int count)
    {
        Sprite[] frames = new Sprite[count];
        for (int i = 0; i < count; i++)
            frames[i] = Placeholder(name + i);
        return frames;
    }

    /// The HUD camera: target count, score, time, multiplier, banner, pause and game over, with the energy gauge.
    static GameObject Hud()
    {
        GameObject hud = Obj("HUD Camera", null, "HUD");
        hud.transform.position = new Vector3(0f, -10000f, -10f); // away from the world, whose objects it doesn't show
        hud.AddComponent<Camera>().orthographicSize = 100f;
        TargetHandler targets = hud.AddComponent<TargetHandler>();
        targets._targetImage = Resources.Load<Texture2D>("TargetImage");
        targets._bossTargetSprite = Placeholder("BossTarget");
        hud.AddComponent<ScoreHandler>();
        hud.AddComponent<TimeHandler>()._seperatorImage = Resources.Load<Texture2D>("TimeSeperator");
        GameObject multiplier = Prefab("ScoreMultiplier");
        multiplier.AddComponent<SpriteRenderer>();
        foreach (string part in new[] { "Gauge", "Bar", "Bar", "Bar", "Bar", "Bar", "Label" })
            Obj(part, multiplier).AddComponent<SpriteRenderer>();
        multiplier.transform.Find("Label").gameObject.AddComponent<Shake>();
        multiplier.transform.Find("Label").gameObject.AddComponent<ColourCycle>();
        ScoreMultiplier sm = multiplier.AddComponent<ScoreMultiplier>();
        for (int level = 0; level <= global::Multiplier.MaximumLevel; level++)
            sm.Multipliers.Add(Placeholder("Multiplier" + level));
        sm.BarFull = Placeholder("BarFull");
        sm.BarEmpty = Placeholder("BarEmpty");
        hud.AddComponent<MultiplierHandler>().MultiplierPrefab = multiplier;
        hud.AddComponent<MessageBannerHandler>();
        hud.AddComponent<PauseHandler>();
        hud.AddComponent<GameOverHandler>();
        hud.AddComponent<OptionInput>();
        Obj("EnergyGauge", hud).AddComponent<EnergyGauge>();
        return hud;
    }
}
