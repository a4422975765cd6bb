/*
 * Builds text as a tree of sprite objects and adjusts that tree afterwards.
 * GetWrappedStringAsSprite splits text into word-wrapped lines with SplitToLines, renders each
 * line through GetStringAsSprite and stacks the line objects under one parent. The static helpers
 * walk a built tree recursively, treating any child with children as a container and any leaf as a
 * character with a SpriteRenderer. They set alpha, colour or sorting order, or start tweens.
 * Instance lazily finds or creates the shared component.
 */
using UnityEngine;
using System;
using System.Text;
using System.Collections.Generic;
using HSGlobals;
using DG.Tweening;

/// <summary>
/// Builds sprites from character set textures.
/// </summary>
public partial class Charset : MonoBehaviour
{
    /// <summary>
    /// Bundles the per-call settings passed to the options overload of GetStringAsSprite.
    /// </summary>
    public struct GetStringAsSpriteOptions
    {
        public string text;
        public string sortingLayer;
        public GameGlobals.GameLayers gameLayer;
    }

    public List<Texture2D> NumChars;
	public List<Texture2D> StringChars;

	/// <summary>
	/// Cached by Instance; stays null until first access.
	/// </summary>
	private static Charset m_instance;

	/// <summary>
	/// Returns the current instance.
	/// If required, it creates a new instance.
	/// </summary>
	/// <value>The instance.</value>
	public static Charset Instance
	{
		get
		{
			// Lookup order is the cached instance, then any Charset in the loaded scenes, and only
			// then a new object, so a Charset placed in a scene is used in preference.
			if (m_instance == null)
			{
				m_instance = FindObjectOfType<Charset>();
				if (m_instance == null)
				{
					GameObject manager = new GameObject();
					manager.name = "Charset";
					// HideAndDontSave keeps the created object out of the hierarchy and out of
					// saved scenes, and keeps it alive across scene loads.
					manager.hideFlags = HideFlags.HideAndDontSave;
					m_instance = manager.AddComponent<Charset>();
				}
			}

			return m_instance;
		}
	}

    /// <summary>
    /// Returns a character set sprite of the given text with wrapped lines
    /// </summary>
    /// <returns>The wrapped string as sprite.</returns>
    /// <param name="text">Text.</param>
    /// <param name="maxLineLength">max chars of each line</param>
    /// <param name="sortingLayer">Sorting layer name.</param>
    /// <param name="gameLayer">Layer.</param>
    public GameObject GetWrappedStringAsSprite(string text, int maxLineLength, out Rect spriteSize, float lineSpace = 0.25f, bool justify = true, string sortingLayer = "", GameGlobals.GameLayers gameLayer = GameGlobals.GameLayers.Default)
    {
        var retObj = new GameObject();
        retObj.name = "CharSprite";
        retObj.SetActive(true);
        retObj.AddComponent<SpriteRenderer>();

        if (sortingLayer != string.Empty)
        {
            retObj.GetComponent<SpriteRenderer>().sortingLayerName = sortingLayer;
        }

        // spriteSize ends up holding the rect of the last line rendered, not of the whole block.
        // For null or empty text or a zero line length it stays an empty Rect and the empty parent
        // is returned.
        spriteSize = new Rect();
        if (text == null || text == String.Empty || maxLineLength == 0)
        {
            return retObj;
        }

        var lineStart = 0f;
        foreach (string line in SplitToLines(text, maxLineLength))
        {
            var lineObj = GetStringAsSprite(line, out spriteSize, sortingLayer, gameLayer);
            lineObj.transform.parent = retObj.transform;

            var lineJusitfy = 0f;
            if(justify)
            {
                // When justify is set, each line is shifted right by half its own width.
                lineJusitfy = spriteSize.width * 0.5f;
            }
            lineObj.transform.localPosition = new Vector3(lineJusitfy, lineStart);

            // Moves the next line down by its height plus lineSpace times that height: with height
            // 1 and the default 0.25 the lines sit at y 0, -1.25 and -2.5.
            lineStart -= spriteSize.height + spriteSize.height * lineSpace;
        }

        return retObj;
    }

    public GameObject GetStringAsSprite(string text, out Rect spriteSize, string sortingLayer = "", GameGlobals.GameLayers gameLayer = GameGlobals.GameLayers.Default)
    {
        var options = new GetStringAsSpriteOptions();
        options.text = text;
        options.sortingLayer = sortingLayer;
        options.gameLayer = gameLayer;

        return GetStringAsSprite(options, out spriteSize);
    }

    public static void AlphaCharSetSprite(GameObject charsetSprite, float alpha)
    {
        // Recursion lets this work on a single line or a wrapped block. Leaves must carry a
        // SpriteRenderer, and only the alpha of their existing colour changes.
        foreach (Transform charTrans in charsetSprite.transform)
        {
            //Only required for breaking up a word in lines with 20 chars each.
            if (charTrans.childCount > 0)
            {
                AlphaCharSetSprite(charTrans.gameObject, alpha);
            }
            else
            {
                var charRenderer = charTrans.GetComponent<SpriteRenderer>();
                var charColour = charRenderer.color;
                charRenderer.color = new Color(charColour.r, charColour.g, charColour.b, alpha);
            }
        }
    }

    public static void ColourCharSetSprite(GameObject charsetSprite, Color colour)
    {
        foreach (Transform charTrans in charsetSprite.transform)
        {
            //Only required for breaking up a word in lines with 20 chars each.
            if (charTrans.childCount > 0)
            {
                ColourCharSetSprite(charTrans.gameObject, colour);
            }
            else
            {
                var charRenderer = charTrans.GetComponent<SpriteRenderer>();
                // Replaces the whole colour, alpha included.
                charRenderer.color = colour;
            }
        }
    }

    public static void ColourCycleCharSetSprite(GameObject charsetSprite)
    {
        // Each character gets its own endless sequence of instant colour switches held for 2/15 s
        // apiece, so the four colours repeat every 8/15 s.
        var time = 1f / 15f;
        foreach (Transform charTrans in charsetSprite.transform)
        {
            //Only required for breaking up a word in lines with 20 chars each.
            if (charTrans.childCount > 0)
            {
                ColourCycleCharSetSprite(charTrans.gameObject);
            }
            else
            {
                SpriteRenderer charRenderer = charTrans.GetComponent<SpriteRenderer>();
                Sequence anim = DOTween.Sequence();
                anim.Append(charRenderer.DOColor(ColourHelper.GreenColour, 0));
                anim.AppendInterval(time * 2);
                anim.Append(charRenderer.DOColor(ColourHelper.YellowColour, 0));
                anim.AppendInterval(time * 2);
                anim.Append(charRenderer.DOColor(ColourHelper.BlueColour, 0));
                anim.AppendInterval(time * 2);
                anim.Append(charRenderer.DOColor(ColourHelper.OrangeColour, 0));
                anim.AppendInterval(time * 2);
                anim.SetLoops(-1);
            }
        }
    }

    public static void SortingOrder(GameObject charsetSprite, int sortingOrder)
    {
        foreach (Transform charTrans in charsetSprite.transform)
        {
            //Only required for breaking up a word in lines with 20 chars each.
            if (charTrans.childCount > 0)
            {
                SortingOrder(charTrans.gameObject, sortingOrder);
            }
            else
            {
                var charRenderer = charTrans.GetComponent<SpriteRenderer>();
                charRenderer.sortingOrder = sortingOrder;
            }
        }
    }

    public static void AnimateAlpha(GameObject charsetSprite, float toAlpha, float duration)
    {
        foreach (Transform charTrans in charsetSprite.transform)
        {
            //Only required for breaking up a word in lines with 20 chars each.
            if (charTrans.childCount > 0)
            {
                AnimateAlpha(charTrans.gameObject, toAlpha, duration);
            }
            else
            {
                var charRenderer = charTrans.GetComponent<SpriteRenderer>();
                // SetUpdate(true) runs the fade on unscaled time, so it still plays while
                // Time.timeScale is zero.
                charRenderer.DOFade(toAlpha, duration).SetUpdate(true);
            }
        }
    }

    /// <summary>
    /// Greedy word wrap on single spaces. The length test counts the trailing space already in
    /// line, so with maxLineLength 10, "hello wonderful world" yields "hello", "wonderful" and
    /// "world".
    /// </summary>
    private static IEnumerable<string> SplitToLines(string stringToSplit, int maxLineLength)
    {
        string[] words = stringToSplit.Split(' ');
        StringBuilder line = new StringBuilder();
        foreach (string word in words)
        {
            if (((line.Length + word.Length) <= maxLineLength))
            {
                line.Append(word + " ");
            }
            else
            {
                if (line.Length > 0)
                {
                    yield return line.ToString().Trim();
                    line.Length = 0;
                }

                var overflow = word;
                // A word longer than a whole line is cut into maxLineLength chunks, and the
                // remainder starts the next line: "abcdefghijklmnop" at 10 gives "abcdefghij" and
                // carries "klmnop".
                while (overflow.Length > maxLineLength)
                {
                    yield return overflow.Substring(0, maxLineLength);
                    overflow = overflow.Substring(maxLineLength);
                }
                line.Append(overflow + " ");
            }
        }
        // The last line is always yielded, so empty input still produces one empty line.
        yield return line.ToString().Trim();
    }
}
