// The level scenes' surge (see LevelScene.cs), which Survival runs from the start and arcade when few targets are left
// (level 12 with alienoids): the SurgePooler's pools get their sizes and their templates what the scripts read (a
// box, armour that the smart bomb damages, the horde's shadow; the horde is solid, as the ship takes its hit by
// collision), and SurgeManager the rocket and meteorite templates when the enemies' part hasn't given it its own. No art.
using HSGlobals;
using UnityEngine;

public static partial class Scenes
{
    static void SurgeParts()
    {
        GameObject game = GameObject.FindGameObjectWithTag(GameGlobals.GameObjectTags.Game);
        foreach (PoolBuilder pool in game.transform.Find("SurgePooler").GetComponents<PoolBuilder>())
        {
            GameObject template = pool._poolabeGameObject;
            SurgeBody(template, 16f, 10f).isTrigger = template.name != "Horde";
            Armoured(template, 1);
            if (template.name == "Horde")
            {
                GameObject shadow = Obj("Shadow", template);
                shadow.AddComponent<SpriteRenderer>();
                shadow.AddComponent<EnemyShadow>();
            }
            pool._poolSize = 8;
        }

        SurgeManager surge = game.GetComponent<SurgeManager>();
        if (surge.SurgeRocket == null)
        {
            GameObject rocket = Prefab("SurgeRocket");
            SurgeBody(rocket, 24f, 8f).isTrigger = true;
            GameObject shadow = Obj("Shadow", rocket);
            shadow.AddComponent<SpriteRenderer>();
            shadow.AddComponent<EnemyShadow>();
            surge.SurgeRocket = rocket.AddComponent<SpinnerRocket>();
        }
        if (surge.SurgeMeteorite == null)
        {
            GameObject meteorite = Prefab("SurgeMeteorite");
            SurgeBody(meteorite, 24f, 24f).isTrigger = true;
            Armoured(meteorite, 3);
            surge.SurgeMeteorite = meteorite.AddComponent<Meteorite>();
        }
    }

    /// An enemy in the air: on the enemies' layer, a sprite and a box collider of the given size.
    static BoxCollider2D SurgeBody(GameObject go, float width, float height)
    {
        go.layer = (int)GameGlobals.GameLayers.EnemyFlight;
        SpriteRenderer sprite = go.GetComponent<SpriteRenderer>();
        if (sprite == null)
            sprite = go.AddComponent<SpriteRenderer>();
        sprite.size = new Vector2(width, height);
        BoxCollider2D box = go.AddComponent<BoxCollider2D>();
        box.size = new Vector2(width, height);
        return box;
    }
}
