/*
 * Flings an object away. Animate starts a 3-second random drift and an endless spin together, and
 * after 1 second the sprite fades out over 0.5 s. When the fade finishes, the spin tween is killed
 * and the object is destroyed, which cuts the drift short at about 1.5 s.
 */
using System.Collections;
using DG.Tweening;
using HSGlobals;
using UnityEngine;

public class PlatformSpinOut : MonoBehaviour
{
	private SpriteRenderer _renderer;
    private Tweener _rotateTween;
    public float TimePerSpin = 1f;
    public float xRange = 50;
    public float yRange = 100;
    public GameGlobals.VerticalDirection _requiredVerticalDirection;
    public bool _useRandomVerticalDirection = true;

    void Awake()
    {
        _renderer = GetComponent<SpriteRenderer>();
    }

	public void Animate()
    {
		StartCoroutine(MoveObject());
        RotateObject(360, TimePerSpin);
    }

    private IEnumerator MoveObject()
    {
        float animDuration = 3;
        // With xRange 50, the horizontal drift ends anywhere from -50 to 50. The vertical drift is
        // always the full yRange, either up or down.
        float xDest = Random.Range( -xRange, xRange);
        float yDest = 0;
        
        if (_useRandomVerticalDirection)
        {
            // Integer Random.Range(0, 2) returns 0 or 1, which gives an even chance of up or down.
            yDest = Random.Range(0, 2) == 0 ? yRange : -yRange;
        }
        else
        {
            yDest = _requiredVerticalDirection == GameGlobals.VerticalDirection.Up ? yRange : -yRange;
        }
        transform.DOBlendableMoveBy(new Vector3(xDest, yDest, 0), animDuration);

        yield return new WaitForSeconds(1);

        _renderer.DOFade(0, 0.5f).OnComplete(AnimationComplete);
    }

    private void RotateObject(float degrees, float duration)
    {
        // LocalAxisAdd with -1 loops adds 360 degrees every TimePerSpin seconds until the tween is
        // killed.
        _rotateTween = transform.DORotate(new Vector3(0, 0, degrees), duration, RotateMode.LocalAxisAdd)
                                .SetEase(Ease.Linear)
                                .SetLoops(-1);
    }

    private void RotateStop()
    {
        if(_rotateTween == null)
        {
            return;
        }

        DOTween.Kill(_rotateTween);
    }

    private void AnimationComplete()
    {
        RotateStop();
        Destroy(gameObject);
    }
}
