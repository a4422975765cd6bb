using UnityEngine;
using DG.Tweening;

/// <summary>
/// Shatters a sprite: the renderer and colliders go off, fragments carrying the same sprite fly
/// out from the centre and fade, and a power-up may drop. The fragments are separate objects, so
/// they outlive the owner that callers destroy straight after.
/// </summary>
public class Explodable : MonoBehaviour
{
    public int FragmentCount = 6;
    public float FragmentDistance = 24f;
    public float FragmentDuration = 0.5f;

    /// <summary>
    /// destroyOriginal also destroys this object at the end of the frame (Platform relies on it).
    /// The power-up drop goes through PowerUpManager, whose own chance and cooldown decide.
    /// </summary>
    public void explode(bool destroyOriginal = true, bool dropPowerUp = true)
    {
        var spriteRenderer = GetComponent<SpriteRenderer>();
        if (spriteRenderer != null && spriteRenderer.enabled)
        {
            for (int i = 0; i < FragmentCount; i++)
            {
                float angle = i * 2f * Mathf.PI / FragmentCount;
                CreateFragment(spriteRenderer, new Vector3(Mathf.Cos(angle), Mathf.Sin(angle)) * FragmentDistance);
            }
            spriteRenderer.enabled = false;
        }

        foreach (var collider in GetComponents<Collider2D>())
        {
            collider.enabled = false;
        }

        if (dropPowerUp && PowerUpManager.instance != null)
        {
            PowerUpManager.instance.DropPowerUp(gameObject);
        }

        if (destroyOriginal)
        {
            Destroy(gameObject);
        }
    }

    private void CreateFragment(SpriteRenderer source, Vector3 offset)
    {
        var fragment = new GameObject();
        fragment.name = name + "Fragment";
        fragment.layer = gameObject.layer;
        fragment.transform.position = transform.position;

        var fragmentRenderer = fragment.AddComponent<SpriteRenderer>();
        fragmentRenderer.sprite = source.sprite;
        fragmentRenderer.color = source.color;
        fragmentRenderer.sortingLayerName = source.sortingLayerName;
        fragmentRenderer.sortingOrder = source.sortingOrder;

        fragment.transform.DOMove(transform.position + offset, FragmentDuration);
        fragmentRenderer.DOFade(0f, FragmentDuration).OnComplete(() => { Destroy(fragment); });
    }
}
