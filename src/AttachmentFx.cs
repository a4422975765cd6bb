/*
 * A pickup effect that sits at its parent's origin, waits the given delay, shrinks to zero over
 * 0.4 s and then destroys itself.
 */
using UnityEngine;

using DG.Tweening;

public class AttachmentFx : MonoBehaviour
{
    private SpriteRenderer _renderer;

    void Awake()
    {
        _renderer = GetComponent<SpriteRenderer>();
    }

    public void Animate(float delay)
    {
        // Reset after the caller parents it, so it lands on the parent's origin.
        transform.localPosition = new Vector3(0, 0, 0);

        Sequence colourSequence = DOTween.Sequence();
        colourSequence.SetEase(Ease.Linear);

        colourSequence.AppendInterval(delay);
        colourSequence.Append(transform.DOScale(0.0f, 0.4f)); 

        colourSequence.AppendCallback(() =>
        {
            Destroy(gameObject);
        });
    }

    public void SetColour(Color colour)
    {
        _renderer.color = colour;
    }
}
