/*
 * Hides the boundary sprite at start. Only when a GameWorld exists without world wrap does it fade
 * the sprite fully in over 3 seconds, after a 5-second delay that follows the time scale.
 */
using DG.Tweening;
using UnityEngine;

public class Boundary : MonoBehaviour
{
    private SpriteRenderer _renderer;

    void Awake()
    {
        _renderer = GetComponent<SpriteRenderer>();
    }

    void Start()
    {
        _renderer.color = _renderer.color.RGBToUnity(0);

        if (GameWorld.instance != null && !GameWorld.instance.UseWorldWrap)
        {
            DOVirtual.DelayedCall(5f, () => 
            {
                _renderer.DOFade(1, 3f);
            }, false);
        }
    }
}
