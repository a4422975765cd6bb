using UnityEngine;
using System.Collections.Generic;
using HSGlobals;

/// <summary>
/// The rendering half of Charset: one child object per character, named by that character, laid
/// out left to right and centred on the returned object.
/// </summary>
public partial class Charset
{
    /// <summary>
    /// Size of the blank cell used for a character with no texture when the set has no texture at all.
    /// </summary>
    private const float BlankCharSize = 8f;

    public GameObject GetStringAsSprite(GetStringAsSpriteOptions options, out Rect spriteSize)
    {
        return BuildCharSprite(options.text, false, out spriteSize, options.sortingLayer, options.gameLayer);
    }

    /// <summary>
    /// Digits are zero padded to at least the given count; a longer number keeps all its digits.
    /// </summary>
    public GameObject GetIntAsSprite(int number, out Rect spriteSize, int digits, string sortingLayer, GameGlobals.GameLayers gameLayer)
    {
        return BuildCharSprite(number.ToString("D" + digits), true, out spriteSize, sortingLayer, gameLayer);
    }

    /// <summary>
    /// StringChars holds the printable characters in ASCII order from the space; NumChars holds 0-9.
    /// A character outside the set gets a blank cell the size of the set's first texture.
    /// </summary>
    private GameObject BuildCharSprite(string text, bool numeric, out Rect spriteSize, string sortingLayer, GameGlobals.GameLayers gameLayer)
    {
        var retObj = new GameObject();
        retObj.name = "CharSprite";
        retObj.layer = (int)gameLayer;
        SetupRenderer(retObj.AddComponent<SpriteRenderer>(), sortingLayer);

        spriteSize = new Rect();
        if (string.IsNullOrEmpty(text))
        {
            return retObj;
        }

        var textures = new Texture2D[text.Length];
        var sizes = new Vector2[text.Length];
        float width = 0f;
        float height = 0f;
        for (int i = 0; i < text.Length; i++)
        {
            textures[i] = CharTexture(text[i], numeric);
            sizes[i] = textures[i] != null ? new Vector2(textures[i].width, textures[i].height) : BlankCellSize();
            width += sizes[i].x;
            height = Mathf.Max(height, sizes[i].y);
        }

        float x = -width * 0.5f;
        for (int i = 0; i < text.Length; i++)
        {
            var charObj = new GameObject();
            charObj.name = text[i].ToString();
            charObj.layer = (int)gameLayer;
            var charRenderer = charObj.AddComponent<SpriteRenderer>();
            SetupRenderer(charRenderer, sortingLayer);
            if (textures[i] != null)
            {
                charRenderer.sprite = SpriteHelper.CreateSpriteFromTexture(textures[i]);
            }

            charObj.transform.parent = retObj.transform;
            charObj.transform.localPosition = new Vector3(x + sizes[i].x * 0.5f, 0f);
            x += sizes[i].x;
        }

        spriteSize = new Rect(0f, 0f, width, height);
        return retObj;
    }

    private static void SetupRenderer(SpriteRenderer renderer, string sortingLayer)
    {
        if (!string.IsNullOrEmpty(sortingLayer))
        {
            renderer.sortingLayerName = sortingLayer;
        }
    }

    private Texture2D CharTexture(char c, bool numeric)
    {
        bool digit = numeric && c >= '0' && c <= '9';
        List<Texture2D> set = digit ? NumChars : StringChars;
        int index = c - (digit ? '0' : ' ');
        return (set != null && index >= 0 && index < set.Count) ? set[index] : null;
    }

    private Vector2 BlankCellSize()
    {
        foreach (var set in new List<Texture2D>[] { StringChars, NumChars })
        {
            if (set != null && set.Count > 0 && set[0] != null)
            {
                return new Vector2(set[0].width, set[0].height);
            }
        }
        return new Vector2(BlankCharSize, BlankCharSize);
    }
}
