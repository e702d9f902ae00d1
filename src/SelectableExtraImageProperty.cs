using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// An image under a SelectableExtension that follows the control's state with its own colours.
/// Its hoverColor is also the colour other effects flash the image with.
/// </summary>
[RequireComponent(typeof(Image))]
public class SelectableExtraImageProperty : MonoBehaviour
{
    public Color normalColor = Color.white;
    public Color hoverColor = Color.white;
    public Color pressColor = Color.white;
    public Color disableColor = Color.gray;

    private Image image;

    /// <summary>
    /// Called by SelectableExtension (ButtonExtension) on each state change, with Selectable's state as a number
    /// (0 normal, 1 highlighted, 2 pressed, 3 selected, 4 disabled).
    /// </summary>
    public void Transition(int state)
    {
        if (image == null)
        {
            image = GetComponent<Image>();
        }
        switch (state)
        {
            case 0:
                image.color = normalColor;
                break;
            case 1:
            case 3:
                image.color = hoverColor;
                break;
            case 2:
                image.color = pressColor;
                break;
            case 4:
                image.color = disableColor;
                break;
        }
    }
}
