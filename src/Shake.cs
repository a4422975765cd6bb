/*
 * Shakes the object's position through DOTween under one fixed string id, so only one shake runs
 * at a time across all Shake components. Both overloads check that id first. If a shake is already
 * running, they call the callback at once and start nothing; otherwise the callback runs when the
 * new shake completes. KillShake stops the shake by the same id.
 */
using DG.Tweening;
using UnityEngine;

public class Shake : MonoBehaviour
{
    public delegate void ShakeCallback();
    private const string ShakeID = "Shake_AnimateShake";
    
    public void AnimateShake(float strength, ShakeCallback onComplete)
    {
        if (DOTween.IsTweening(ShakeID))
        {
            if (onComplete != null)
            {
                onComplete();
            }

            return;
        }

        // 0.5 s shake with vibrato 10 and randomness 90; the z axis is ignored and fade-out is
        // off.
        DOTween.Shake(() => transform.position, x => transform.position = x, 0.5f, strength, 10, 90, true, false).SetId(ShakeID).OnComplete(() =>
        {
            if (onComplete != null)
            {
                onComplete();
            }

            return;
        });
    }
    public void AnimateShake(float duration, float strength, int vibrato, ShakeCallback onComplete = null)
    {
        if (DOTween.IsTweening(ShakeID))
        {
            if (onComplete != null)
            {
                onComplete();
            }

            return;
        }

        // Uses the same randomness of 90 and the same axis and fade flags as the fixed overload,
        // but takes duration and vibrato from the caller.
        DOTween.Shake(() => transform.position, x => transform.position = x, duration, strength, vibrato, 90, true, false).SetId(ShakeID).OnComplete(() =>
        {
            if (onComplete != null)
            {
                onComplete();
            }

            return;
        });
    }
    public void KillShake()
    {
        DOTween.Kill(ShakeID);
    }
}
