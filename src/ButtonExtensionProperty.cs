using UnityEngine;

/// <summary>
/// Tints a button's text with the button's state: hover (and gamepad selection) colour, pressed
/// colour, disabled colour. The text's own colour while the button is normal is kept when the
/// button leaves the normal state and put back when it returns, so code may set it directly.
/// </summary>
public class ButtonExtensionProperty : SelectableExtensionProperty
{
    /// <summary>The pressed colour, under the name the button's callers give it.</summary>
    public Color textButtonDownColor
    {
        get { return textPressColor; }
        set { textPressColor = value; }
    }
}
