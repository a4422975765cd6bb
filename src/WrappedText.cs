/*
 * Builds a wrapped text sprite through Charset on Start, or whenever Render is called, replacing
 * any earlier sprite. It then parents the sprite under this object at the local origin, with
 * uniform Scale and Colour.
 */
using System;
using HSGlobals;
using UnityEngine;
using UnityEngine.UI;
using HyperSentinel.Localization;

public class WrappedText : MonoBehaviour {
  public string Text;
  public int MaxCharWidth;
  public string SortingLayer;
  public GameGlobals.GameLayers GameLayer;
  public Color Colour = ColourHelper.WhiteColour;

  public int MaxLineLength = 20;
  public float LineSpace = 0.25f;

  public bool Justify = true;
  public float Scale = 1.0f;

  public bool UsingLocalizationKey = true;

  private GameObject _textSprite;

  private void Start () {
    Render();
  }

  void Clear () {
    if (_textSprite != null) {
      Destroy(_textSprite);
    }
  }

  public void Render () {
    Clear();

    Rect size;

    // The lookup key is trimmed below, so a leading space is kept here and put back in front of
    // the result. For example, " play" looks up "play" and renders a space followed by that value.
    var prefix = !string.IsNullOrEmpty(Text) && Text[0] == ' ' ? " " : string.Empty;
    var textLine = prefix + (UsingLocalizationKey ? LocalizationManager.Instance.Value(Text.Trim().ToLowerInvariant()) : Text);

    GameObject textSprite = Charset.Instance.GetWrappedStringAsSprite(textLine, MaxCharWidth, out size, LineSpace, Justify, SortingLayer, GameLayer);
    textSprite.transform.parent = this.transform;
    textSprite.transform.localScale = new Vector3(Scale, Scale, Scale);
    textSprite.transform.localPosition = new Vector3(0, 0, 0);

    Charset.ColourCharSetSprite(textSprite, Colour);
    _textSprite = textSprite;
  }
}
