/*
 * Shows the open sprite when OpenDoor is called, leaving the current sprite if none is set.
 */
using UnityEngine;

public class SpiderDoor : MonoBehaviour
{
    public Sprite OpenSprite;

    private SpriteRenderer _spriteRenderer;

    void Awake()
    {
        _spriteRenderer = GetComponent<SpriteRenderer>();
    }

    public void OpenDoor()
    {
        if (OpenSprite == null)
            return;

        _spriteRenderer.sprite = OpenSprite;
    }
}
