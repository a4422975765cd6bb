/*
 * Blinks the sprite on and off and optionally slides it right in steps, then destroys the object
 * after DurationTimer seconds. Start waits InitialDelay seconds first. Both delayed calls use
 * unscaled time through SetUpdate(true), so they keep running at time scale 0, while the sequences
 * follow scaled time.
 */
using UnityEngine;
using DG.Tweening;

[RequireComponent(typeof(SpriteRenderer))]
public class TimedFlash : MonoBehaviour
{
    public float DurationTimer = 3f;
    public float FlashRate = 0.2f;
    public float InitialDelay = 0;
    public int NumberOfMoves = 1;
    public float MoveXDistance = 0;

    private SpriteRenderer _renderer;
    private Sequence _flashSequence;
    private Sequence _moveSeqeuence;

    void Awake () {
        _renderer = GetComponent<SpriteRenderer>();
    }

    void Start()
    {
        if (InitialDelay > 0)
        {
            DOVirtual.DelayedCall(InitialDelay, DoRun).SetUpdate(true);
        }
        else
        {
            DoRun();
        }
    }

    private void DoRun()
    {
        if (FlashRate > 0)
        {
            _flashSequence = DOTween.Sequence();
            // Each cycle shows the sprite for FlashRate seconds and hides it for a fixed 0.25
            // seconds, repeating forever; with the defaults one cycle lasts 0.45 seconds.
            _flashSequence.Append(_renderer.DOFade(1.0f, 0f));
            _flashSequence.AppendInterval(FlashRate);
            _flashSequence.Append(_renderer.DOFade(0.0f, 0f));
            _flashSequence.AppendInterval(0.25f);
            _flashSequence.SetEase(Ease.Linear);
            _flashSequence.SetLoops(-1);
        }

        if (MoveXDistance > 0)
        {
            _moveSeqeuence = DOTween.Sequence();
            // Incremental loops continue from where the previous move ended, so 3 moves of 2 units
            // over 3 seconds carry the object 6 units right, one step per second.
            _moveSeqeuence.Append(transform.DOBlendableMoveBy(new Vector3(MoveXDistance, 0f, 0f), DurationTimer / NumberOfMoves, false));
            _moveSeqeuence.SetLoops(NumberOfMoves, LoopType.Incremental);
        }

        
        DOVirtual.DelayedCall(DurationTimer, Complete).SetUpdate(true);
    }

    private void Complete()
    {
        if (_flashSequence != null)
        {
            _flashSequence.Kill();
        }

        if (_moveSeqeuence != null)
        {
            _moveSeqeuence.Kill();
        }

        Destroy(gameObject);
    }
}
