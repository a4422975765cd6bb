/*
 * A beam sprite whose width keeps changing. Activate shrinks it to a stub and grows it to 50 by
 * 12. After each growth tween completes, Update schedules another tween to a random width after a
 * random delay. The _animating flag makes sure only one delay-then-tween coroutine is pending at a
 * time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using DG.Tweening;

public class EnemyPlasmaBolt : MonoBehaviour, IEnemyPlasmaBolt
{
    private SpriteRenderer _renderer;

    /// <summary>
    /// Null until the first AnimateBeamSize finishes its delay, so before that Update does nothing.
    /// </summary>
    private Tweener _sizeTween;

    /// <summary>
    /// True from the start of a coroutine until its tween's OnComplete. This keeps Update from
    /// queuing a second coroutine while one is waiting or tweening.
    /// </summary>
    private bool _animating;

    /// <summary>
    /// A fixed value of 2 for every bolt.
    /// </summary>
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
        // The beam starts hidden until Activate shows it.
        gameObject.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        if (_animating)
        {
            return;
        }

        if (_sizeTween == null)
        {
            return;
        }

        if (_sizeTween.IsPlaying())
        {
            return;
        }

        // For example, a wait of 2.7 seconds followed by a width between 50 and 139, because the
        // integer Random.Range excludes its upper bound. The height is always 12.
        float duration = Random.Range(1f, 4f);
        Vector2 newSize = new Vector2(Random.Range(50, 140), 12f);
        StartCoroutine(AnimateBeamSize(duration, newSize));
    }

    public void Activate()
    {
        // Starting from a 1 by 0.5 stub makes the beam visibly grow out from nothing.
        _renderer.size = new Vector2(1f, 0.5f);
        gameObject.SetActive(true);

        StartCoroutine(AnimateBeamSize(0f, new Vector2(50f, 12f)));
    }

    private IEnumerator AnimateBeamSize(float afterDuration, Vector2 newSize)
    {
        _animating = true;

        yield return new WaitForSeconds(afterDuration);

        // The tween always takes 2 seconds whatever the delay. It reads the current size, so it
        // continues from wherever the previous tween stopped.
        _sizeTween = DOTween.To(() => { return _renderer.size; },
            s => { _renderer.size = s; },
            newSize,
            2f).OnComplete(() => { _animating = false; } );
    }
}
