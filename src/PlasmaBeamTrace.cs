/*
 * Grows a beam sprite from a small stub to Width by Height: it waits 0.25 seconds after Activate,
 * then tweens over 0.5 seconds. Start calls Activate automatically. The _active flag ignores
 * repeated activation until Deactivate snaps the beam back to the stub.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using DG.Tweening;

public class PlasmaBeamTrace : MonoBehaviour, IEnemyPlasmaBolt
{
    private bool _active;

    private SpriteRenderer _renderer;

    public float Width = 150f;
    public float Height = 12f;

    public int SentinelHitAmount
    {
        get
        {
            return 2;
        }
    }

    void Awake()
    {
        _renderer = GetComponent<SpriteRenderer>();
    }

    // Use this for initialization
    void Start()
    {
        _renderer.size = new Vector2(1f, 0.5f);

        Activate();
    }

    public void Activate()
    {
        // Repeated Activate calls while the beam is active do not start extra coroutines.
        if(_active)
        {
            return;
        }

        _active = true;

        StartCoroutine(AnimateBeamSize(0.25f, new Vector2(Width, Height)));
    }

    public void Deactivate()
    {
        _active = false;
        // Snaps the beam back to the stub and clears _active, so the next Activate grows it again.
        _renderer.size = new Vector2(1f, 0.5f);
    }

    private IEnumerator AnimateBeamSize(float afterDuration, Vector2 newSize)
    {
        yield return new WaitForSeconds(afterDuration);
        
        // The tween reads the current size, so it starts from the stub set by Start or Deactivate.
        DOTween.To(() => { return _renderer.size; },
            s => { _renderer.size = s; },
            newSize,
            0.5f);
    }
}
