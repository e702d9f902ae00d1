using TMPro;
using UnityEngine;

/// <summary>
/// Tints a SelectableExtension's text with its state (ButtonExtensionProperty does the same for a
/// ButtonExtension): hover (and gamepad selection), pressed and disabled colours, the normal colour
/// being the text's own, kept when the control leaves the normal state, so code may set it directly.
/// </summary>
public class SelectableExtensionProperty : MonoBehaviour
{
    public TextMeshProUGUI text;
    public Color textHoverColor = Color.white;
    public Color textPressColor = Color.white;
    public Color textDisableColor = Color.gray;

    private Color textNormalColor;
    private bool normalKept;
    /// <summary>Selectable's selection state: 0 normal, 1 highlighted, 2 pressed, 3 selected, 4 disabled.</summary>
    private int currentState;

    /// <summary>
    /// Called by SelectableExtension (ButtonExtension) on each state change, with Selectable's state as a number.
    /// </summary>
    public void Transition(int state)
    {
        if (text == null)
        {
            return;
        }
        if (currentState == 0 && state != 0)
        {
            textNormalColor = text.color;
            normalKept = true;
        }
        currentState = state;
        switch (state)
        {
            case 0:
                if (normalKept)
                {
                    text.color = textNormalColor;
                }
                break;
            case 1:
            case 3:
                text.color = textHoverColor;
                break;
            case 2:
                text.color = textPressColor;
                break;
            case 4:
                text.color = textDisableColor;
                break;
        }
    }
}
