// The level scene's ship (tag Sentinel) and the HUD camera (tag HUD), see LevelScene.cs.
using HSGlobals;
using UnityEngine;

public static partial class Scenes
{
    /// The ship on the flight line with its motion, input, warp, render, collider (and the perimeter trigger that follows
    /// it), weapon and the boost's pull on pickups above and below; children: thruster,
    /// thrust trail pool, engine boost, shadow and the lazer with its pool of bolts.
    static GameObject Ship()
    {
        // The ship is tagged Sentinel and starts at ShipStartX on the flight line (y 0), where the
        // camera is also placed.
        GameObject ship = Obj("Sentinel", null, "Sentinel");
        ship.layer = (int)GameGlobals.GameLayers.Sentinel;
        ship.transform.position = new Vector3(ShipStartX, 0f);
        ship.AddComponent<Rigidbody2D>();
        ship.AddComponent<SpriteRenderer>();
        ship.AddComponent<BoxCollider2D>().size = new Vector2(30f, 12f);
        // The WarpIn clip sends Animation_WarpInDone after 0.5 seconds and the WarpOut clip sends
        // Animation_WarpOutDone after 0.35 seconds.
        Animator clips = ship.AddComponent<Animator>();
        clips.AddClipEvent("WarpIn", "Animation_WarpInDone", 0.5f);
        clips.AddClipEvent("WarpOut", "Animation_WarpOutDone", 0.35f);
        ship.AddComponent<SentinelActions>();
        ship.AddComponent<SentinelInput>();
        SentinelMotion motion = ship.AddComponent<SentinelMotion>();
        // The flip and dodge swirls are templates made with Prefab, each with a sprite and a
        // Swirl, and are handed to the motion script as references.
        motion._FlipSwirl = Prefab("FlipSwirl").AddComponent<SpriteRenderer>().gameObject.AddComponent<Swirl>();
        motion._DodgeSwirl = Prefab("DodgeSwirl").AddComponent<SpriteRenderer>().gameObject.AddComponent<Swirl>();
        SentinelWarp warp = ship.AddComponent<SentinelWarp>();
        warp.WarpZoomPrefab = Prefab("WarpZoom").AddComponent<SpriteRenderer>().gameObject.AddComponent<SentinelWarpZoom>();
        // The beam-in effect has no trigger names, so its starting clip sends Animator_Done; the
        // warp-in effect sends its message from the Start trigger's clip.
        warp.WarpBeamInPrefab = Effect<BeamFx>("WarpBeamIn", "Animator_Done", 0.5f);
        warp.WarpInPrefab = Effect<WarpFX>("WarpIn", "Animator_DestoryWarpObject", 0.4f, "Start");
        // These set three wave fronts, starting 60 behind, each 20 further on and 0.05 seconds
        // later: offsets -60, -40 and -20.
        warp.NumberOfWaveFronts = 3;
        warp.WarpInStartOffset = -60f;
        warp.WarpInStepOffset = 20f;
        warp.DelayIncrease = 0.05f;
        SentinelRender render = ship.AddComponent<SentinelRender>();
        // The chained assignment gives both facings the same placeholder sprite; the same is done
        // for the shell.
        render._Right = render._Left = Placeholder("Sentinel");
        render._ShellRight = render._ShellLeft = Placeholder("SentinelShell");
        render._HitRight = Placeholder("SentinelHit");
        // Each flip direction gets its own array, but both hold the same names, Flip0 to Flip8.
        render._FlipRightToLeft = Frames("Flip", 9);
        render._FlipLeftToRight = Frames("Flip", 9);
        render._SpinRight = Frames("Spin", 9);
        // The perimeter trigger, 90 by 50, is much larger than the ship's 30 by 12 collider. It
        // has its own Rigidbody2D because it is a separate object that follows the ship.
        GameObject perimiter = Prefab("PerimiterCollider");
        perimiter.AddComponent<Rigidbody2D>();
        Trigger(perimiter, 90f, 50f);
        ship.AddComponent<SentinelCollider>()._perimiterColliderPrefab = perimiter.AddComponent<PerimiterCollider>();
        ship.AddComponent<WeaponControl>();
        ship.AddComponent<SentinelAttract>();

        Obj("Thruster", ship).AddComponent<SpriteRenderer>();
        // Ten thrust trails are pooled on ThrustPooler. Each trail's Start clip sends
        // Animator_Complete after 0.3 seconds.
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

        // The lazer sits 10 ahead of the ship's centre along the ship's own x axis.
        GameObject lazer = Obj("Lazer", ship);
        lazer.transform.localPosition = new Vector3(10f, 0f);
        GameObject bolt = Prefab("LazerBolt");
        // Bolts use the SentinelFire layer, separate from the ship's Sentinel layer. Their 12 by 2
        // trigger box is built here directly, with the same settings Trigger would give.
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
        // The pool of ten bolts is on the lazer object itself, next to the Lazer script that holds
        // the bolt template.
        Pool(lazer, bolt, 10);
        lazer.AddComponent<AudioSource>();
        return ship;
    }

    static Sprite[] Frames(string name, int count)
    {
        // Names are numbered from 0, so a count of 9 gives name0 to name8 in index order.
        Sprite[] frames = new Sprite[count];
        for (int i = 0; i < count; i++)
            frames[i] = Placeholder(name + i);
        return frames;
    }

    /// The HUD camera: target count, score, time, multiplier, banner, pause and game over (with its alien), the energy
    /// gauge with its ten bars, the low-energy edge fade and the curtain under the menus.
    static GameObject Hud()
    {
        GameObject hud = Obj("HUD Camera", null, "HUD");
        hud.transform.position = new Vector3(0f, -10000f, -10f); // away from the world, whose objects it doesn't show
        // An orthographic size of 100 gives the HUD a view 200 units high.
        hud.AddComponent<Camera>().orthographicSize = 100f;
        TargetHandler targets = hud.AddComponent<TargetHandler>();
        targets._targetImage = Resources.Load<Texture2D>("TargetImage");
        targets._bossTargetSprite = Placeholder("BossTarget");
        hud.AddComponent<ScoreHandler>();
        hud.AddComponent<TimeHandler>()._seperatorImage = Resources.Load<Texture2D>("TimeSeperator");
        GameObject multiplier = Prefab("ScoreMultiplier");
        multiplier.AddComponent<SpriteRenderer>();
        // The five children all named Bar are fine here, because only the single Label is looked
        // up by name.
        foreach (string part in new[] { "Gauge", "Bar", "Bar", "Bar", "Bar", "Bar", "Label" })
            Obj(part, multiplier).AddComponent<SpriteRenderer>();
        multiplier.transform.Find("Label").gameObject.AddComponent<Shake>();
        multiplier.transform.Find("Label").gameObject.AddComponent<ColourCycle>();
        ScoreMultiplier sm = multiplier.AddComponent<ScoreMultiplier>();
        // This adds one sprite per multiplier level, from 0 to MaximumLevel inclusive, so
        // MaximumLevel + 1 in all; the index matches the level.
        for (int level = 0; level <= global::Multiplier.MaximumLevel; level++)
            sm.Multipliers.Add(Placeholder("Multiplier" + level));
        sm.BarFull = Placeholder("BarFull");
        sm.BarEmpty = Placeholder("BarEmpty");
        hud.AddComponent<MultiplierHandler>().MultiplierPrefab = multiplier;
        hud.AddComponent<MessageBannerHandler>();
        hud.AddComponent<PauseHandler>();
        GameObject alien = Prefab("GameOverAlien");
        alien.AddComponent<SpriteRenderer>();
        // The handler is given the alien template's GameObject, not its GameOverAlien component.
        hud.AddComponent<GameOverHandler>()._GameOverAlienPrefab = alien.AddComponent<GameOverAlien>().gameObject;
        hud.AddComponent<OptionInput>();
        GameObject gauge = Obj("EnergyGauge", hud);
        // Bar levels run from 1 to 10 and are placed at x = 8 × level, so 8 to 80 units right of
        // the gauge, in steps of 8.
        for (int level = 1; level <= 10; level++)
        {
            GameObject bar = Obj("EnergyBar" + level, gauge);
            bar.transform.localPosition = new Vector3(8f * level, 0f);
            bar.AddComponent<SpriteRenderer>().sprite = Placeholder("EnergyBar");
            // AutoRun is false, so the colour cycle does not run on its own.
            bar.AddComponent<ColourCycle>().AutoRun = false;
            EnergyRenderer energy = bar.AddComponent<EnergyRenderer>();
            energy._EnergyBarLevel = level;
            energy._EmptyColour = ColourHelper.GrayColour;
            energy._FullColour = ColourHelper.GreenColour;
            energy._LowColour = ColourHelper.YellowColour;
            energy._DangerColour = ColourHelper.RedColour;
        }
        // EnergyGauge is added after its ten bars exist, as this scene keeps scripts after the
        // children they look up.
        gauge.AddComponent<EnergyGauge>();
        Obj("HUDEdgeFade", hud).AddComponent<SpriteRenderer>().gameObject.AddComponent<HUDEdgeFadeHandler>();
        Obj("HUDCurtain", hud).AddComponent<SpriteRenderer>().gameObject.AddComponent<HUDCurtainHandler>();
        return hud;
    }
}
