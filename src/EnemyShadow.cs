/*
 * Keeps the shadow's SpriteRenderer so other code can mirror it through flipX, and sets its alpha
 * to 0.8 on start.
 */
using UnityEngine;
using UnityEngine.Rendering;

public class EnemyShadow : MonoBehaviour
{
    private SpriteRenderer _shadowSprite = null;

    public bool flipX { set { _shadowSprite.flipX = value; } }

    private void Awake()
    {
        _shadowSprite = GetComponent<SpriteRenderer>();
    }

    private void Start()
    {
        SpriteHelper.SetAlpha(_shadowSprite, 0.8f, true);
    }

    private void Update()
    {
    }
}
