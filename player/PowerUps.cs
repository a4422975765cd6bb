// The level scenes' power-ups and powerdroids (see LevelScene.cs): PowerUpManager on the Game object with its pickup
// templates and the smart bomb's wave, the drops that GamePrefabs hands out, the Powerdroid template (named
// "Powerdroid", given to the surge and to an AttackDirector if the scene has one) and the ship's attachment templates
// with their weapons. No art: sprites are blank placeholders.
using HSGlobals;
using UnityEngine;
using PowerUpType = HSGlobals.GameGlobals.PowerUpTypes;
using DroidType = HSGlobals.GameGlobals.PowerdroidTypes;

public static partial class Scenes
{
    static partial void AddPowerUps(int level)
    {
        GameObject sound = GameObject.FindGameObjectWithTag("SoundManager");
        foreach (string fx in new[] { "PowerUp", "SpeechEnergyRecharge", "SpeechShields", "Explosion8", "SpeechBuddy",
            "SpeechDualBeam", "SpeechArcStreamer", "SpeechPlasmaRifle", "SpeechAstroMace", "SpeechDoubleLazer",
            "PowerdroidHit1", "PlasmaBolt" })
            Obj(fx, sound).AddComponent<AudioSource>();

        GameObject game = GameObject.FindGameObjectWithTag("Game");
        PowerUpManager manager = game.AddComponent<PowerUpManager>();
        manager.PowerUpScore = Pickup("PowerUpScore", PowerUpType.Score, false);
        manager.PowerUpEnergy = Pickup("PowerUpEnergy", PowerUpType.Energy, false);
        manager.PowerUpInvincible = Pickup("PowerUpInvincible", PowerUpType.Invincible, false);
        manager.PowerUpMultiplier = Pickup("PowerUpMultiplier", PowerUpType.Multiplier, false);
        manager.PowerUpSmartBomb = Pickup("PowerUpSmartBomb", PowerUpType.SmartBomb, false);
        GameObject wave = Prefab("SmartBomb");
        GameObject front = Obj("Wave", wave);
        front.AddComponent<SpriteRenderer>();
        Animator clips = front.AddComponent<Animator>();
        clips.AddClipEvent(SmartBomb.AnimatorVars.Left, "AnimationComplete", 1f);
        clips.AddClipEvent(SmartBomb.AnimatorVars.Right, "AnimationComplete", 1f);
        front.AddComponent<SmartBomb>();
        manager.SmartBomb = wave;

        GamePrefabs prefabs = GameObject.Find("GamePrefabs").GetComponent<GamePrefabs>();
        prefabs.PowerUpBonus = Pickup("PowerUpBonus", PowerUpType.Score, true);
        prefabs.PowerUpMegaBonus = Pickup("PowerUpMegaBonus", PowerUpType.Score, true);
        prefabs.PowerUpEnergy = manager.PowerUpEnergy;
        prefabs.PowerUpInvincible = manager.PowerUpInvincible;
        prefabs.PowerUpSmartBomb = manager.PowerUpSmartBomb;
        // The smart bomb's damage reads a circle blast from the destroyed-explosion template.
        if (prefabs.DestroyedExplosionPrefab.GetComponent<ExplosionCircleBlastAnimator>() == null)
            prefabs.DestroyedExplosionPrefab.AddComponent<ExplosionCircleBlastAnimator>();

        Powerdroid droid = PowerdroidTemplate();
        game.GetComponent<SurgeManager>().PowerdroidPrefab = droid;
        GameObject director = GameObject.FindGameObjectWithTag("AttackDirector");
        if (director != null && director.GetComponent<AttackDirector>() != null)
            director.GetComponent<AttackDirector>()._PowerdroidPrefab = droid;

        GameObject ship = GameObject.FindGameObjectWithTag("Sentinel");
        SentinelRender render = ship.GetComponent<SentinelRender>();
        render.PowerdroidBuddy = BuddyTemplate();
        render.PowerdroidDualBeam = DualBeamTemplate();
        render.PowerdroidArcStreamer = ArcStreamerTemplate();
        render.PowerdroidAstroMace = AstroMaceTemplate();
        render.PowerdroidDualLazer = Attachment("PowerdroidDualLazer", DroidType.DualLazer);
        render.PowerdroidPlasmaRifle = Attachment("PowerdroidPlasmaRifle", DroidType.PlasmaRifle);
        ship.GetComponent<WeaponControl>().PlasmaRiflePrefab = PlasmaRifleTemplate();
        ship.AddComponent<_2dxFX_PlasmaRainbow>().enabled = false; // the invincible ship's colour cycle
    }

    /// A pickup: sprite, trigger collider, its type and the textures shown when collected; a bouncing bonus also has
    /// a body (its impulse slowed by drag). On the layer the boost's pull looks for: PowerUp, or PowerUpBonus.
    static GameObject Pickup(string name, PowerUpType type, bool bouncing)
    {
        GameObject go = Prefab(name);
        go.layer = LayerMask.NameToLayer(bouncing ? "PowerUpBonus" : "PowerUp");
        go.AddComponent<SpriteRenderer>().sprite = Placeholder(name);
        Trigger(go, 16f, 16f);
        if (bouncing)
            go.AddComponent<Rigidbody2D>().drag = 20f;
        PowerUp powerUp = go.AddComponent<PowerUp>();
        powerUp.PowerUpType = type;
        powerUp.CollectedTexture = Resources.Load<Texture2D>(name + "Collected");
        powerUp.Collected25 = Resources.Load<Texture2D>("Collected25");
        powerUp.Collected50 = Resources.Load<Texture2D>("Collected50");
        powerUp.Collected100 = Resources.Load<Texture2D>("Collected100");
        powerUp.Collected200 = Resources.Load<Texture2D>("Collected200");
        powerUp.Collected500 = Resources.Load<Texture2D>("Collected500");
        powerUp.Collected1000 = Resources.Load<Texture2D>("Collected1000");
        return go;
    }

    /// The powerdroid that rides with a formation: sprite per type, trigger, and the rings shown on pickup; on the
    /// PowerUp layer, as the pickups.
    static Powerdroid PowerdroidTemplate()
    {
        GameObject go = Prefab("Powerdroid");
        go.layer = LayerMask.NameToLayer("PowerUp");
        go.tag = GameGlobals.GameObjectTags.Powerdroid;
        go.AddComponent<SpriteRenderer>();
        Trigger(go, 16f, 16f);
        Powerdroid droid = go.AddComponent<Powerdroid>();
        GameObject ring = Prefab("AttachmentFx");
        ring.AddComponent<SpriteRenderer>();
        droid.AttachmentFxPrefab = ring.AddComponent<AttachmentFx>();
        droid.SpriteBuddy = Placeholder("PowerdroidBuddy");
        droid.SpriteDualBeam = Placeholder("PowerdroidDualBeam");
        droid.SpriteArcStreamer = Placeholder("PowerdroidArcStreamer");
        droid.SpritePlasmaRifle = Placeholder("PowerdroidPlasmaRifle");
        droid.SpriteAstroMace = Placeholder("PowerdroidAstroMace");
        droid.SpriteDoubleLazer = Placeholder("PowerdroidDoubleLazer");
        return droid;
    }

    /// An attachment template: tagged, with its type (it leaves after its AttachDuration).
    static GameObject Attachment(string name, DroidType type)
    {
        GameObject go = Prefab(name);
        go.tag = GameGlobals.GameObjectTags.PowerdroidAttachment;
        go.AddComponent<PowerdroidAttachment>().PowerdroidType = type;
        return go;
    }

    /// A jointed attachment: a body joined to the ship by joint J.
    static GameObject Jointed<J>(string name, DroidType type) where J : Joint2D
    {
        GameObject go = Attachment(name, type);
        go.AddComponent<Rigidbody2D>();
        go.AddComponent<J>();
        return go;
    }

    /// A child sprite named as the weapon reads it, facing as the ship faces.
    static SpriteRenderer Facing(GameObject parent, string name)
    {
        GameObject child = Obj(name, parent);
        SpriteRenderer sprite = child.AddComponent<SpriteRenderer>();
        sprite.sprite = Placeholder(name);
        child.AddComponent<SentinelMimic>();
        return sprite;
    }

    /// A pool of shots on the weapon: template with sprite, body and trigger, on the ship's fire layer.
    static GameObject Shots<T>(GameObject weapon, string name, int size) where T : Component
    {
        GameObject shot = Prefab(name);
        shot.layer = (int)GameGlobals.GameLayers.SentinelFire;
        shot.AddComponent<SpriteRenderer>().sprite = Placeholder(name);
        shot.AddComponent<Rigidbody2D>();
        Trigger(shot, 8f, 4f);
        shot.AddComponent<T>();
        Pool(weapon, shot, size);
        return shot;
    }

    static GameObject BuddyTemplate()
    {
        GameObject go = Jointed<DistanceJoint2D>("PowerdroidBuddy", DroidType.Buddy);
        Facing(go, "Buddy");
        Shots<BuddyLazer>(go, "BuddyLazer", 9);
        go.AddComponent<Buddy>();
        return go;
    }

    static GameObject DualBeamTemplate()
    {
        GameObject go = Jointed<FixedJoint2D>("PowerdroidDualBeam", DroidType.DualBeam);
        Facing(go, "DualBeam");
        GameObject shot = Shots<HiddenLazer>(go, "HiddenLazer", 10);
        shot.GetComponent<HiddenLazer>().ExplosionPrefab = Effect<BeamFx>("BeamExplosion", "Animator_Done", 0.3f).GetComponent<BeamFx>();
        GameObject beam = Prefab("LazerBeam");
        beam.AddComponent<SpriteRenderer>().sprite = Placeholder("LazerBeam");
        beam.AddComponent<LazerBeam>();
        go.AddComponent<DualBeam>().LazerBeamPrefab = beam;
        return go;
    }

    static GameObject ArcStreamerTemplate()
    {
        GameObject go = Jointed<DistanceJoint2D>("PowerdroidArcStreamer", DroidType.ArcStreamer);
        go.AddComponent<SpriteRenderer>().sprite = Placeholder("ArcStreamer");
        GameObject shot = Shots<ArcStreamerLazer>(go, "ArcStreamerLazer", 20);
        shot.AddComponent<Animator>().AddClipEvent("Detonate", "DetroyAnimComplete", 0.2f);
        shot.GetComponent<ArcStreamerLazer>().LazerSprite = Resources.Load<Texture2D>("ArcStreamerLazer");
        go.AddComponent<ArcStreamer>();
        return go;
    }

    static GameObject AstroMaceTemplate()
    {
        GameObject go = Jointed<SpringJoint2D>("PowerdroidAstroMace", DroidType.AstroMace);
        go.AddComponent<SpriteRenderer>().sprite = Placeholder("AstroMace");
        Trigger(go, 12f, 12f);
        GameObject line = Prefab("ElasticLine");
        go.AddComponent<AstroMace>().ElasticLinePrefab = line.AddComponent<LineRenderer>();
        return go;
    }

    /// The plasma rifle fired from the ship's nose: a bolt that arcs ahead and bursts into a blast.
    static GameObject PlasmaRifleTemplate()
    {
        GameObject blast = Prefab("PlasmaBlast");
        blast.AddComponent<SpriteRenderer>();
        blast.AddComponent<Rigidbody2D>();
        Trigger(blast, 60f, 60f);
        blast.AddComponent<ExplosionCircleBlastAnimator>();
        blast.AddComponent<PlasmaBlast>();
        GameObject rifle = Prefab("PlasmaRifle");
        GameObject bolt = Obj("PlasmaBolt", rifle);
        bolt.layer = (int)GameGlobals.GameLayers.SentinelFire;
        bolt.AddComponent<SpriteRenderer>().sprite = Placeholder("PlasmaBolt");
        bolt.AddComponent<Rigidbody2D>();
        Trigger(bolt, 10f, 10f);
        bolt.AddComponent<PlasmaBolt>().PlasmaBlastPrefab = blast.GetComponent<PlasmaBlast>();
        return rifle;
    }
}
