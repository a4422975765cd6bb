using UnityEngine;

/// <summary>
/// A script to controll the color of an attached sprite
/// </summary>
public class ObjectColourize : MonoBehaviour
{

    // Our sprite rendering component
    private SpriteRenderer _SpriteRenderer;

    // The Colour to set the sprite
    public Color _ObjectColour = ColourHelper.RGBToUnity(255, 255, 255);

    /// <summary>
    /// Set our sprite renderer on awake
    /// </summary>
    private void Awake()
    {
        _SpriteRenderer = GetComponent<SpriteRenderer>();
    }

    /// <summary>
    /// Set the color or our sprite
    /// </summary>
    private void Start()
    {
        // The colour is applied once at Start. Later changes to _ObjectColour do not reach the
        // sprite.
        _SpriteRenderer.color = _ObjectColour;
    }

    private void Update()
    {
    }
}
