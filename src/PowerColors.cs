using System;
using System.Collections.Generic;

/// <summary>
/// The set of colours an energy core carries. Each colour is held at most once and None is never
/// held, so an empty list means a colourless core.
/// </summary>
[Serializable]
public class PowerColors
{
    public List<PowerColor> colorList = new List<PowerColor>();

    public PowerColors()
    {
    }

    public PowerColors(PowerColor powerColor)
    {
        AddColor(powerColor);
    }

    public PowerColors(PowerColor powerColor1, PowerColor powerColor2, PowerColor powerColor3)
    {
        AddColor(powerColor1);
        AddColor(powerColor2);
        AddColor(powerColor3);
    }

    /// <summary>
    /// Copies the colours, so later changes to either object do not reach the other.
    /// </summary>
    public PowerColors(PowerColors powerColors)
    {
        foreach (PowerColor color in powerColors.colorList)
        {
            AddColor(color);
        }
    }

    public bool HasColor(PowerColor powerColor)
    {
        return colorList.Contains(powerColor);
    }

    /// <summary>
    /// Returns false when nothing was added: the colour is None or already held.
    /// </summary>
    public bool AddColor(PowerColor powerColor)
    {
        if (powerColor == PowerColor.None || colorList.Contains(powerColor))
        {
            return false;
        }
        colorList.Add(powerColor);
        return true;
    }

    /// <summary>
    /// Adds each colour of the other set; false when none was new.
    /// </summary>
    public bool AddColor(PowerColors powerColors)
    {
        bool added = false;
        foreach (PowerColor color in powerColors.colorList)
        {
            if (AddColor(color))
            {
                added = true;
            }
        }
        return added;
    }

    /// <summary>
    /// Replaces every colour with the one given. Returns false when the set already was exactly
    /// that colour.
    /// </summary>
    public bool SetColor(PowerColor powerColor)
    {
        if (EqualColor(powerColor))
        {
            return false;
        }
        colorList.Clear();
        AddColor(powerColor);
        return true;
    }

    /// <summary>
    /// Swaps one held colour for another, e.g. Purple to White turns Purple+Blue into White+Blue.
    /// Returns false when old is not held or equals the new colour.
    /// </summary>
    public bool SetColorTo(PowerColor old, PowerColor powerColor)
    {
        if (old == powerColor || !colorList.Contains(old))
        {
            return false;
        }
        colorList.Remove(old);
        AddColor(powerColor);
        return true;
    }

    /// <summary>
    /// None for an empty set.
    /// </summary>
    public PowerColor GetHighestColor()
    {
        PowerColor highest = PowerColor.None;
        foreach (PowerColor color in colorList)
        {
            if (color > highest)
            {
                highest = color;
            }
        }
        return highest;
    }

    /// <summary>
    /// Names the combination: one colour gives its own flag, two or three give BlueWhite,
    /// PurpleWhite, PurpleBlue or PurpleBlueWhite.
    /// </summary>
    public PowerColorsFlag GetPowerColorsFlag()
    {
        bool white = HasColor(PowerColor.White);
        bool blue = HasColor(PowerColor.Blue);
        bool purple = HasColor(PowerColor.Purple);
        if (purple)
        {
            if (blue && white)
                return PowerColorsFlag.PurpleBlueWhite;
            if (blue)
                return PowerColorsFlag.PurpleBlue;
            if (white)
                return PowerColorsFlag.PurpleWhite;
            return PowerColorsFlag.Purple;
        }
        if (blue)
        {
            if (white)
                return PowerColorsFlag.BlueWhite;
            return PowerColorsFlag.Blue;
        }
        if (white)
            return PowerColorsFlag.White;
        return PowerColorsFlag.None;
    }

    /// <summary>
    /// True when the set is exactly this one colour.
    /// </summary>
    public bool EqualColor(PowerColor powerColor)
    {
        return colorList.Count == 1 && colorList[0] == powerColor;
    }

    /// <summary>
    /// True when both hold the same colours, in any order.
    /// </summary>
    public bool EqualColors(PowerColors powerColors)
    {
        if (colorList.Count != powerColors.colorList.Count)
        {
            return false;
        }
        foreach (PowerColor color in colorList)
        {
            if (!powerColors.colorList.Contains(color))
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// True when the two sets share at least one colour.
    /// </summary>
    public bool HasSameColors(PowerColors powerColors)
    {
        foreach (PowerColor color in colorList)
        {
            if (powerColors.colorList.Contains(color))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Orders by the combination flag: single colours White, Blue, Purple first, then the mixes.
    /// </summary>
    public int CompareTo(PowerColors powerColors)
    {
        return ((int)GetPowerColorsFlag()).CompareTo((int)powerColors.GetPowerColorsFlag());
    }

    /// <summary>
    /// A new set with every colour one step up, Purple staying Purple: White+Blue gives Blue+Purple.
    /// </summary>
    public PowerColors GetNewColorUp()
    {
        PowerColors result = new PowerColors();
        foreach (PowerColor color in colorList)
        {
            result.AddColor(color < PowerColor.Purple ? color + 1 : color);
        }
        return result;
    }

    /// <summary>
    /// A new set with every colour one step down, White staying White: Purple+White gives
    /// Blue+White.
    /// </summary>
    public PowerColors GetNewColorDown()
    {
        PowerColors result = new PowerColors();
        foreach (PowerColor color in colorList)
        {
            result.AddColor(color > PowerColor.White ? color - 1 : color);
        }
        return result;
    }

    /// <summary>
    /// Raises this set in place the way GetNewColorUp does.
    /// </summary>
    public void ColorUp()
    {
        colorList = GetNewColorUp().colorList;
    }
}
