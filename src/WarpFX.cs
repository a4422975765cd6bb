/*
 * A warp effect spawned through CreateWarp. It waits delay seconds after Start, then fires its
 * Start animation once and slides 65 units in its travel direction over 0.25 s, and an animation
 * event destroys it. The sprite is mirrored when travelling right to left.
 */
using UnityEngine;
using DG.Tweening;

public class WarpFX : MonoBehaviour
{
    public float delay;
    public bool leftToRight = true;

    private float triggerTime;
    private Animator _animator;
    private SpriteRenderer _renderer;
    private bool _triggered;

    public static WarpFX CreateWarp(GameObject prefab, Vector3 worldPos, float delay , bool leftToRight = true)
    {
        GameObject warpObj = SpriteHelper.CreateGameObjectFromPrefabResource(prefab, worldPos);
        WarpFX warpFX = warpObj.GetComponent<WarpFX>();

        warpFX.delay = delay;
        warpFX.leftToRight = leftToRight;
        
        return warpFX;
    }

    void Start()
    {
        _animator = GetComponent<Animator>();
        _renderer = GetComponent<SpriteRenderer>();
        _renderer.flipX = !leftToRight;

        triggerTime = Time.time + delay;
    }

    void Update()
    {
        // _triggered keeps the trigger and the move from repeating on later frames.
        if (!_triggered && Time.time >= triggerTime)
        {
            float offset = leftToRight ? 65.0f : -65.0f;

            _animator.SetTrigger("Start");
            transform.DOBlendableMoveBy(new Vector3(offset, 0, 0), 0.25f);
            _triggered = true;
        }
    }

    public void Animator_DestoryWarpObject()
    {
        Destroy(gameObject);
    }
}
