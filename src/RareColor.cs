using System.Text.RegularExpressions;
using UnityEngine;

/// <summary>
/// The palette: rarity colours (0 white, 1 blue, 2 purple, 3 gold), battle and UI colours, and the
/// rich-text helpers. Fields ending in Color/Red/Blue… are Colors; the ones given to GetColorForm
/// are hex strings without '#', as ColorUtility.ToHtmlStringRGB writes them.
/// </summary>
public static class RareColor
{
    #region Rarity

    public static Color rareColor_0 = new Color(0.9f, 0.95f, 1f, 1f);
    public static Color rareColor_1 = new Color(0.2f, 0.65f, 1f, 1f);
    public static Color rareColor_2 = new Color(0.75f, 0.4f, 1f, 1f);
    public static Color rareColor_3 = new Color(1f, 0.8f, 0.25f, 1f);

    /// <summary>
    /// Text colour of a unit, treasure or talent of this rarity.
    /// </summary>
    public static Color GetColorByRare(int rare)
    {
        switch (rare)
        {
            case 1:
                return rareColor_1;
            case 2:
                return rareColor_2;
            case 3:
                return rareColor_3;
            default:
                return rareColor_0;
        }
    }

    /// <summary>
    /// The text in its rarity colour.
    /// </summary>
    public static string GetColorFormByRare(int rare, string text)
    {
        return GetColorForm(ColorUtility.ToHtmlStringRGB(GetColorByRare(rare)), text);
    }

    /// <summary>
    /// Energy slot of this rank with nothing loaded: the rarity colour, dimmed.
    /// </summary>
    public static Color GetUnloadSlotColorByRare(int rare)
    {
        Color color = GetColorByRare(rare);
        return new Color(color.r * 0.5f, color.g * 0.5f, color.b * 0.5f, 1f);
    }

    /// <summary>
    /// Energy slot of this rank with a core loaded: the full rarity colour.
    /// </summary>
    public static Color GetLoadSlotColorByRare(int rare)
    {
        return GetColorByRare(rare);
    }

    /// <summary>
    /// Disturbance mark over a slot of this rank: the rarity colour, half transparent.
    /// </summary>
    public static Color GetDisturbSlotColorByRare(int rare)
    {
        Color color = GetColorByRare(rare);
        return new Color(color.r, color.g, color.b, 0.5f);
    }

    #endregion

    #region Colours

    public static Color equiptBlue = new Color(0.2f, 0.65f, 1f, 1f);
    public static Color equiptRed = new Color(1f, 0.3f, 0.3f, 1f);
    public static Color equiptYellow = new Color(1f, 0.9f, 0.3f, 1f);

    public static Color cannonColor = new Color(1f, 0.55f, 0.3f, 1f);
    public static Color supportColor = new Color(0.3f, 0.85f, 0.6f, 1f);
    public static Color refitUnitColor = new Color(0.4f, 0.9f, 1f, 1f);

    public static Color loadWhite = new Color(0.9f, 0.95f, 1f, 1f);
    public static Color loadBlue = new Color(0.2f, 0.65f, 1f, 1f);
    public static Color loadPurple = new Color(0.75f, 0.4f, 1f, 1f);
    public static Color loadWhiteText = new Color(0.9f, 0.95f, 1f, 1f);
    public static Color loadBlueText = new Color(0.55f, 0.85f, 1f, 1f);
    public static Color loadPurpleText = new Color(0.85f, 0.65f, 1f, 1f);

    public static Color battlePlayerTextColor = new Color(0.55f, 0.85f, 1f, 1f);
    public static Color battlePlayerHoverTextColor = new Color(0.8f, 0.95f, 1f, 1f);
    public static Color battleEnemyTextColor = new Color(1f, 0.45f, 0.45f, 1f);
    public static Color battleEnemyHoverTextColor = new Color(1f, 0.75f, 0.75f, 1f);
    public static Color battleResultTextEqual = new Color(0.8f, 0.8f, 0.8f, 1f);
    public static Color battleResultHoverTextEqual = new Color(1f, 1f, 1f, 1f);

    public static Color battlePlayerUnderImageColor = new Color(0.2f, 0.65f, 1f, 0.6f);
    public static Color battlePlayerUnderImageHoverColor = new Color(0.2f, 0.65f, 1f, 1f);
    public static Color battleEnemyUnderImageColor = new Color(1f, 0.3f, 0.3f, 0.6f);
    public static Color battleEnemyUnderImageHoverColor = new Color(1f, 0.3f, 0.3f, 1f);
    public static Color battleResultUnderImageEqual = new Color(0.6f, 0.6f, 0.6f, 0.6f);
    public static Color battleResultUnderImageHoverEqual = new Color(0.6f, 0.6f, 0.6f, 1f);

    public static Color hitColor = new Color(1f, 0.2f, 0.2f, 0.4f);
    public static Color endWin = new Color(1f, 0.85f, 0.3f, 1f);
    public static Color endLose = new Color(0.6f, 0.6f, 0.6f, 1f);
    public static Color DaysColor = new Color(0.55f, 0.85f, 1f, 1f);
    public static Color DaysZeroColor = new Color(1f, 0.4f, 0.4f, 1f);
    public static Color grayWithAlpha = new Color(0.5f, 0.5f, 0.5f, 0.5f);
    public static Color alphaZero = new Color(1f, 1f, 1f, 0f);

    #endregion

    #region Rich-text colours (hex, no '#')

    public static string treasureNumColor = "FFD24D";
    public static string importentKey = "FFD24D";
    public static string importentYellow = "FFE066";
    public static string talentName = "66E0FF";
    public static string grayString = "8C8C8C";
    public static string hpRed = "FF6666";
    public static string eventGoodGreen = "66FF66";
    public static string eventBadRed = "FF6666";
    public static string eventGray = "828F99";
    public static string historyWin = "FFD24D";
    public static string historyLose = "FF6666";
    public static string previewShieldHealColor = "66CCFF";
    public static string previewHPDamgedCountColor = "FF6666";
    public static string previewBreakCountColor = "FFB34D";
    public static string shieldDamageColor = "99CCFF";
    public static string DaysTitleColorString = "8CD9FF";
    public static string DaysTitleZeroColorString = "FF6666";

    #endregion

    #region Strings

    public static string emptyString = "";
    /// <summary>
    /// Sign put before a previewed gain.
    /// </summary>
    public static string addString = "+";
    /// <summary>
    /// Closes a colour opened with GetColorForm(color).
    /// </summary>
    public static string colorForm_3 = "</color>";
    /// <summary>
    /// Display name of the Escape key control.
    /// </summary>
    public static string esc = "Esc";
    /// <summary>
    /// Animator parameter of the mist's open state.
    /// </summary>
    public static string open = "open";

    #endregion

    #region Rich text

    /// <summary>
    /// Opens a colour tag: "&lt;color=#RRGGBB&gt;"; close it with colorForm_3.
    /// </summary>
    public static string GetColorForm(string color)
    {
        return "<color=#" + color + ">";
    }

    /// <summary>
    /// The text coloured: "&lt;color=#RRGGBB&gt;text&lt;/color&gt;".
    /// </summary>
    public static string GetColorForm(string color, string text)
    {
        return GetColorForm(color) + text + colorForm_3;
    }

    /// <summary>
    /// Colours every number of the text (with its sign and a following %), leaving tags alone.
    /// </summary>
    public static string ReplayceNumColor(string text, string color)
    {
        return Regex.Replace(text, @"(<[^>]*>)|([+-]?\d+(?:\.\d+)?%?)", match =>
        {
            if (match.Groups[1].Success)
            {
                return match.Value;
            }
            return GetColorForm(color, match.Value);
        });
    }

    /// <summary>
    /// Turns the option markers "&lt;good&gt;…&lt;/good&gt;" and "&lt;bad&gt;…&lt;/bad&gt;" into green
    /// and red text.
    /// </summary>
    public static string BadGoodTextReplace(string text)
    {
        return text.Replace("<good>", GetColorForm(eventGoodGreen)).Replace("</good>", colorForm_3)
            .Replace("<bad>", GetColorForm(eventBadRed)).Replace("</bad>", colorForm_3);
    }

    /// <summary>
    /// Greys the good/bad parts, marked or already coloured, so an unavailable option reads grey as
    /// a whole.
    /// </summary>
    public static string BadGoodTextGrayReplace(string text)
    {
        return text.Replace("<good>", GetColorForm(eventGray)).Replace("</good>", colorForm_3)
            .Replace("<bad>", GetColorForm(eventGray)).Replace("</bad>", colorForm_3)
            .Replace(GetColorForm(eventGoodGreen), GetColorForm(eventGray)).Replace(GetColorForm(eventBadRed), GetColorForm(eventGray));
    }

    #endregion
}
