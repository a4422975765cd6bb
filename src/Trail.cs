/*
 * Matches a TrailRenderer's sorting to the nearest SpriteRenderer found on this object or above
 * it, so the trail draws one order above or below that sprite.
 */
using UnityEngine;

public class Trail : MonoBehaviour
{
    private SpriteRenderer _parentRenderer;
    public bool RenderAboveParent = true;

    void Awake()
    {
        _parentRenderer = transform.GetComponentInParent<SpriteRenderer>();
        
        var trail = GetComponent<TrailRenderer>();
        if (_parentRenderer != null)
        {
            trail.Clear();
            trail.sortingLayerName = _parentRenderer.sortingLayerName;
            // A parent order of 5 gives 6 when RenderAboveParent is set, otherwise 4. The flag is
            // read only this once, in Awake.
            trail.sortingOrder = RenderAboveParent ? _parentRenderer.sortingOrder + 1 : _parentRenderer.sortingOrder - 1;
        }
    }
}
