/*
 * Supplies named colours and converts 0–255 channel values into Unity's 0–1 Color scale. Every
 * named property calls RGBToUnity, so each read builds a new Color from its integer values.
 */
using UnityEngine;

public static class ColourHelper
{
    public static Color RedColour
    {
        get
        {
            return ColourHelper.RGBToUnity(255, 0, 0);
        }
    }

    public static Color GreenColour
    {
        get
        {
            return ColourHelper.RGBToUnity(0, 255, 0);
        }
    }

    public static Color BlueColour
    {
        get
        {
            return ColourHelper.RGBToUnity(0, 0, 255);
        }
    }

    public static Color YellowColour
    {
        get
        {
            return ColourHelper.RGBToUnity(255, 255, 0);
        }
    }

    public static Color OrangeColour
    {
        get
        {
            return ColourHelper.RGBToUnity(255, 127, 0);
        }
    }

    public static Color DyeBlueColour
    {
        get
        {
            return ColourHelper.RGBToUnity(0, 200, 255);
        }
    }

    public static Color CyanColour
    {
        get
        {
            return ColourHelper.RGBToUnity(0, 255, 255);
        }
    }

    public static Color GrayColour
    {
        get
        {
            // 100/255 is about 0.392 on each channel, which is darker than Unity's built-in
            // Color.gray at 0.5.
            return ColourHelper.RGBToUnity(100, 100, 100);
        }
    }

    public static Color MagentaColour
    {
        get
        {
            return ColourHelper.RGBToUnity(255, 0, 255);
        }
    }

    public static Color WhiteColour
    {
        get
        {
            return ColourHelper.RGBToUnity(255, 255, 255);
        }
    }

    public static Color BlackColour
    {
        get
        {
            return ColourHelper.RGBToUnity(0, 0, 0);
        }
    }

	/// <summary>
	/// Each channel is divided by 255 as a float, so 255 maps to 1 and 51 to 0.2. Alpha is left at
	/// the Color constructor's default of 1. Nothing is clamped here, so 510 would give 2.
	/// </summary>
	public static Color RGBToUnity(int r, int g, int b)
	{
		return new Color((float)r/255, (float)g/255, (float)b/255);
	}

	/// <summary>
	/// The same conversion is applied to all four channels, so (255, 0, 0, 64) gives red at an
	/// alpha of about 0.251.
	/// </summary>
	public static Color RGBToUnity(int r, int g, int b, int a)
	{
		return new Color((float)r/255, (float)g/255, (float)b/255, (float)a/255);
	}

	/// <summary>
	/// Keeps c's RGB and replaces only its alpha, also given on a 0–255 scale: 128 gives ≈ 0.502, the default 255 gives 1.
	/// </summary>
	public static Color RGBToUnity(this Color c, int a = 255)
	{
		return new Color(c.r, c.g, c.b, (float)a/255);
	}
}
