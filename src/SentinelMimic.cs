/*
 * Keeps this sprite's horizontal flip in step with the facing of the object tagged as the
 * sentinel, or the reverse of it when OppositeFlip is set.
 */
using UnityEngine;

public class SentinelMimic : MonoBehaviour
{
    public bool OppositeFlip;

    private SentinelMotion _sentinelMotion;
    private SpriteRenderer _renderer;

    void Awake() {
        _renderer = GetComponent<SpriteRenderer>();

        // The sentinel is looked up once in Awake; if it is absent or spawned later, Update does
        // nothing.
        var sentinel = GameObject.FindGameObjectWithTag(HSGlobals.GameGlobals.GameObjectTags.Sentinel);
        if (sentinel != null)
        {
            _sentinelMotion = sentinel.GetComponent<SentinelMotion>();
        }
    }

    void Update() {
        if (_sentinelMotion == null) {
            return;
        }

        if (_renderer == null)
        {
            return;
        }

        if (OppositeFlip)
        {
            _renderer.flipX = (_sentinelMotion.CurrentDirection == SentinelMotion.Direction.Right);
        }
        else
        {
            _renderer.flipX = (_sentinelMotion.CurrentDirection == SentinelMotion.Direction.Left);
        }
    }
}
