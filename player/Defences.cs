// The level scenes' ground defences and hazards on the destroyer (see LevelScene.cs): cannons (SingleCannon, DualCannon
// not as boss, SpinCannon with its Spinner), sentries, solid objects and shields, a wall switch with its switch walls,
// and hazards carrying the damage markers. Each piece is a child of the Destroyer, set in the gap after a ground target
// on the flight line, in the order the level's list gives. Levels 3, 8 and 11 hold exactly the ground cannons their
// medal counts (2, 3, 4); level 8 has sentries. No art: sprites are blank placeholders.
using HSGlobals;
using UnityEngine;

public static partial class Scenes
{
    /// Per level, one letter a piece: S single cannon, D dual cannon, C spin cannon with spinner, P spin cannon with a
    /// spin shield on its spinner, T sentry, O solid object, E energy shield, F deflector shield, W wall switch with
    /// two switch walls, H hazard (CauseSentinelDamage), G hazard (...High), N hazard (...NoFlipDodge).
    static readonly string[] DefenceLists = { "", "", "OF", "SES", "DPG", "WHD", "ENS", "WCH", "STSCT", "DFTN", "PEGW",
        "SCSPT", "DTEWGNT" };

    static partial void AddDefences(int level)
    {
        GameObject sound = GameObject.FindGameObjectWithTag("SoundManager");
        foreach (string fx in new[] { "Thud", "Lazer2", "Lazer4", "ExplosionLong", "SentryDetect", "SentryLazer", "Switch" })
            Obj(fx, sound).AddComponent<AudioSource>();

        GameObject destroyer = GameObject.FindGameObjectWithTag("Destroyer");
        string list = DefenceLists[level];
        GameObject stars = GameObject.Find("GamePrefabs").GetComponent<GamePrefabs>().ExplosionStar4;
        float spacing = TargetSpacing(level);
        for (int i = 0; i < list.Length; i++)
        {
            Vector3 at = new Vector3(ShipStartX + 350f + spacing * (i + 0.5f), 0f);
            switch (list[i])
            {
                case 'S': GroundCannon<SingleCannon>(destroyer, "SingleCannon", at, 3, 4)._destroyedExplosionPrefab = stars; break;
                case 'D':
                    DualCannon dual = GroundCannon<DualCannon>(destroyer, "DualCannon", at, 5, 4);
                    dual._destroyedExplosionPrefab = stars;
                    dual._isBoss = false;
                    break;
                case 'C': SpinCannonMount(destroyer, at, false, stars); break;
                case 'P': SpinCannonMount(destroyer, at, true, stars); break;
                case 'T': SentryPiece(destroyer, at + new Vector3(0f, -50f)); break;
                case 'O': SolidPiece<SolidObject>(destroyer, "SolidObject", at, 20f, 40f); break;
                case 'E': SolidPiece<EnergyShield>(destroyer, "EnergyShield", at, 10f, 40f); break;
                case 'F': SolidPiece<DeflectorShield>(destroyer, "DeflectorShield", at, 10f, 30f); break;
                case 'W': WallSwitchPiece(destroyer, at); break;
                case 'H': HazardPiece<CauseSentinelDamage>(destroyer, "Spikes", at); break;
                case 'G': HazardPiece<CauseSentinelDamageHigh>(destroyer, "PlasmaVent", at); break;
                case 'N': HazardPiece<CauseSentinelDamageNoFlipDodge>(destroyer, "LazerFence", at); break;
            }
        }
    }

    /// A ground cannon: sprite, hit flash, animator, collider, armour, smart bomb damage and a pool of enemy shots; it
    /// bursts into the explosion stars that GamePrefabs holds (set by the caller).
    static T GroundCannon<T>(GameObject parent, string name, Vector3 position, int hitsToKill, int shots) where T : BaseCannon
    {
        GameObject go = Obj(name, parent);
        go.transform.position = position;
        go.AddComponent<SpriteRenderer>().sprite = Placeholder(name);
        go.AddComponent<_2dxFX_Color>().enabled = false;
        go.AddComponent<Animator>();
        go.AddComponent<BoxCollider2D>().size = new Vector2(16f, 16f);
        Armoured(go, hitsToKill);
        GameObject shot = Prefab(name + "Lazer");
        shot.AddComponent<SpriteRenderer>().sprite = Placeholder(name + "Lazer");
        shot.AddComponent<Rigidbody2D>();
        Trigger(shot, 8f, 3f);
        shot.AddComponent<EnemyFire>();
        Pool(go, shot, shots);
        return go.AddComponent<T>();
    }

    /// A spin cannon on a base, with the spinner beside it (which carries a spin shield if asked).
    static void SpinCannonMount(GameObject parent, Vector3 position, bool shield, GameObject stars)
    {
        GameObject mount = Obj("SpinCannonBase", parent);
        mount.transform.position = position;
        mount.AddComponent<SpriteRenderer>().sprite = Placeholder("SpinCannonBase");
        GroundCannon<SpinCannon>(mount, "SpinCannon", position, 4, 8)._destroyedExplosionPrefab = stars;
        GameObject spinner = Obj("Spinner", mount);
        spinner.transform.position = position;
        spinner.AddComponent<SpriteRenderer>().sprite = Placeholder("Spinner");
        spinner.AddComponent<Spinner>();
        if (shield)
            SolidPiece<SpinShield>(spinner, "SpinShield", position + new Vector3(0f, 20f), 24f, 6f);
    }

    /// A solid object (or shield): sprite, collider and its script; shields cycle their colour.
    static GameObject SolidPiece<T>(GameObject parent, string name, Vector3 position, float width, float height) where T : SolidObject
    {
        GameObject go = Obj(name, parent);
        go.transform.position = position;
        go.AddComponent<SpriteRenderer>().sprite = Placeholder(name);
        go.AddComponent<BoxCollider2D>().size = new Vector2(width, height);
        go.AddComponent<AudioSource>();
        if (typeof(T) == typeof(EnergyShield) || typeof(T) == typeof(SpinShield))
            go.AddComponent<_2dxFX_ColorRGB>();
        go.AddComponent<T>();
        return go;
    }

    /// A sentry: a trigger circle, its body and shadow that scan, and the body's two plasma beams (off until it fires).
    static void SentryPiece(GameObject parent, Vector3 position)
    {
        GameObject go = Obj("Sentry", parent);
        go.transform.position = position;
        go.AddComponent<CircleCollider2D>().radius = 10f;
        go.AddComponent<AudioSource>();
        GameObject body = Obj("Body", go);
        body.transform.position = position;
        body.AddComponent<SpriteRenderer>().sprite = Placeholder("SentryBody");
        body.AddComponent<SentryScan>();
        foreach (string beam in new[] { "SentryPlasmaBeamTop", "SentryPlasmaBeamBottom" })
        {
            GameObject b = Obj(beam, body);
            b.transform.position = position;
            b.SetActive(false);
            b.AddComponent<SpriteRenderer>().sprite = Placeholder(beam);
            PlasmaBeamTrace trace = b.AddComponent<PlasmaBeamTrace>();
            Trigger(b, trace.Width, trace.Height).offset = new Vector2(beam.EndsWith("Top") ? trace.Width / 2f : -trace.Width / 2f, 0f);
        }
        GameObject shadow = Obj("Shadow", go);
        shadow.transform.position = position;
        shadow.AddComponent<SpriteRenderer>();
        shadow.AddComponent<SentryScan>();
        go.AddComponent<Sentry>();
    }

    /// A wall switch above the flight line and, ahead of it, two switch walls under the destroyer, one on and one off.
    static void WallSwitchPiece(GameObject parent, Vector3 position)
    {
        for (int i = 0; i < 2; i++)
        {
            SwitchWall wall = SolidPiece<SwitchWall>(parent, "SwitchWall", position + new Vector3(40f + 40f * i, 0f), 10f, 60f).GetComponent<SwitchWall>();
            wall.SwitchedOnSprite = Placeholder("SwitchWallOn");
            wall.SwitchedOffSprite = Placeholder("SwitchWallOff");
            wall.SwitchedOn = i == 0;
        }
        GameObject go = Obj("WallSwitch", parent);
        go.transform.position = position + new Vector3(0f, 40f);
        go.AddComponent<SpriteRenderer>();
        Trigger(go, 12f, 12f);
        WallSwitch wallSwitch = go.AddComponent<WallSwitch>();
        wallSwitch.SwitchedOnSprite = Placeholder("WallSwitchOn");
        wallSwitch.SwitchedOffSprite = Placeholder("WallSwitchOff");
    }

    /// A hazard that damages the ship on contact by its marker T.
    static void HazardPiece<T>(GameObject parent, string name, Vector3 position) where T : Component
    {
        GameObject go = Obj(name, parent);
        go.transform.position = position;
        go.AddComponent<SpriteRenderer>().sprite = Placeholder(name);
        Trigger(go, 16f, 16f);
        go.AddComponent<T>();
    }
}
