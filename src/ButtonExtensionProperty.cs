using TMPro;
using UnityEngine;

/// <summary>
/// Tints a button's text with the button's state: hover (and gamepad selection) colour, pressed
/// colour, disabled colour. The text's own colour while the button is normal is kept when the
/// button leaves the normal state and put back when it returns, so code may set it directly.
/// </summary>
public class ButtonExtensionProperty : MonoBehaviour
{
    public TextMeshProUGUI text;
    public Color textHoverColor = Color.white;
    public Color textButtonDownColor = Color.white;
    public Color textDisableColor = Color.gray;

    private Color textNormalColor;
    private bool normalKept;
    /// <summary>Selectable's selection state: 0 normal, 1 highlighted, 2 pressed, 3 selected, 4 disabled.</summary>
    private int currentState;

    /// <summary>
    /// Called by ButtonExtension on each state change, with Selectable's state as a number.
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
                text.color = textButtonDownColor;
                break;
            case 4:
                text.color = textDisableColor;
                break;
        }
    }
}
