// Tests for the text renderer: strings and numbers through Charset.Instance give one named child per character, laid out left to right.
using System.Collections.Generic;
using HSGlobals;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Every glyph is the one "glyph" resource resized, so only the width and height set here feed
    /// the rect sizes and child positions checked below.
    /// </summary>
    public class CharsetTests
    {
        static Texture2D Glyph(int width, int height)
        {
            Texture2D texture = Resources.Load<Texture2D>("glyph");
            texture.width = width;
            texture.height = height;
            return texture;
        }

        /// <summary>
        /// StringChars is filled in character order from ' ', so a character's glyph sits at its
        /// code minus 32; NumChars is filled in digit order, so a digit's glyph sits at its value.
        /// </summary>
        static Charset SceneCharset()
        {
            GameObject go = new GameObject();
            go.name = "Charset";
            Charset charset = go.AddComponent<Charset>();
            charset.StringChars = new List<Texture2D>();
            for (char c = ' '; c <= 'Z'; c++) charset.StringChars.Add(Glyph(c == 'I' ? 4 : 8, 8));
            charset.NumChars = new List<Texture2D>();
            for (int i = 0; i < 10; i++) charset.NumChars.Add(Glyph(6, 10));
            return charset;
        }

        /// <summary>
        /// Walks the children in transform order, so it checks left-to-right order as well as each
        /// child's name, centre x, zero y, glyph, sorting layer and layer.
        /// </summary>
        static void AssertChars(GameObject text, string expected, float[] xs, List<Texture2D> textures, int[] indices, string sortingLayer, int layer)
        {
            int i = 0;
            foreach (Transform child in text.transform)
            {
                SpriteRenderer renderer = child.GetComponent<SpriteRenderer>();
                Assert.Equal(expected[i].ToString(), child.name);
                Assert.Equal(xs[i], child.localPosition.x, 3);
                Assert.Equal(0f, child.localPosition.y, 3);
                Assert.Same(textures[indices[i]], renderer.sprite.texture);
                Assert.Equal(sortingLayer, renderer.sortingLayerName);
                Assert.Equal(layer, child.gameObject.layer);
                i++;
            }
            // Without this count check, a result with fewer children than characters would pass.
            Assert.Equal(expected.Length, i);
        }

        [Fact]
        public void StringIsOneCentredChildPerCharacter()
        {
            UnityHost.Reset();
            Charset charset = SceneCharset();
            Assert.Same(charset, Charset.Instance);

            Rect rect;
            GameObject text = Charset.Instance.GetStringAsSprite("HI 1", out rect, GameGlobals.SortingLayers.Foreground, GameGlobals.GameLayers.HUD);

            Assert.Equal(28f, rect.width, 3);
            Assert.Equal(8f, rect.height, 3);
            AssertChars(text, "HI 1", new[] { -10f, -4f, 2f, 10f }, charset.StringChars, new[] { 'H' - 32, 'I' - 32, 0, '1' - 32 }, "Foreground", (int)GameGlobals.GameLayers.HUD);
        }

        [Fact]
        public void IntIsZeroPaddedDigits()
        {
            UnityHost.Reset();
            Charset charset = SceneCharset();

            Rect rect;
            GameObject number = Charset.Instance.GetIntAsSprite(42, out rect, 4, string.Empty, GameGlobals.GameLayers.Default);

            // 42 padded to 4 digits gives "0042". Four 6-wide digits make 24, with centres at -9,
            // -3, 3 and 9, and the height is the digits' 10.
            Assert.Equal(24f, rect.width, 3);
            Assert.Equal(10f, rect.height, 3);
            AssertChars(number, "0042", new[] { -9f, -3f, 3f, 9f }, charset.NumChars, new[] { 0, 0, 4, 2 }, "Default", 0);

            // A padding of 2 does not cut 12345 short: all five digits show, 5 × 6 = 30.
            Charset.Instance.GetIntAsSprite(12345, out rect, 2, string.Empty, GameGlobals.GameLayers.Default);
            Assert.Equal(30f, rect.width, 3);
        }
    }
}
