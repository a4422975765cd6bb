/*
 * A warp-in bolt created from a prefab resource path. It sets its animator's Start trigger once
 * delay seconds have passed since Start, and an animation event destroys it.
 */
using UnityEngine;
using DG.Tweening;

public class WarpInBolt : MonoBehaviour
{

    private float delay;
    private float triggerTime;
    private Animator _animator;

    public static WarpInBolt CreateWarpBolt(Vector3 worldPos, float delay)
    {
        GameObject warpObj = SpriteHelper.CreateGameObjectFromPrefabResource(GamePrefabs.instance.WarpInBolt + "WarpInBolt" , worldPos);

        WarpInBolt warpFX = warpObj.GetComponent<WarpInBolt>();
      
        warpFX.delay = delay;
        return warpFX;
    }

    void Start()
    {
        _animator = GetComponent<Animator>();
        triggerTime = Time.time + delay;
    }

    void Update()
    {
        // With no flag like WarpFX's, the trigger is set again on every frame after that time.
        if (Time.time >= triggerTime)
        {
            _animator.SetTrigger("Start");
        }
    }

    public void Animator_DestoryWarpObject()
    {
        Destroy(gameObject);
    }
}
