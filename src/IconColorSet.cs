/*
 * Applies a fixed color-tint scheme to a ButtonExtension or SelectableExtension on the same
 * object, plus matching text colors on its property component. Awake overwrites all eight public
 * colors with set values, so values entered in the inspector do not last; both Awake and OnEnable
 * then call Set. ExecuteInEditMode makes this run in the editor as well.
 */
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public class IconColorSet : MonoBehaviour
{
    public Color normalColor;
    public Color hoverColor;
    public Color pressedColor;
    public Color disableColor;
    public Color textNormalColor;
    public Color textHoverColor;
    public Color textPressedColor;
    public Color textDisableColor;

    private void Awake()
    {
        normalColor = Utils.UtilsClass.GetColor255(38f, 219f, 255f);
        hoverColor = Utils.UtilsClass.GetColor255(255, 255, 38f);
        pressedColor = Utils.UtilsClass.GetColor255(23f, 195f, 230f);
        disableColor = Utils.UtilsClass.GetColor255(130f, 149f, 153f);
        textNormalColor = Utils.UtilsClass.GetColor255(204f, 247f, 255f);
        textHoverColor = Utils.UtilsClass.GetColor255(255, 255, 204f);
        textPressedColor = Utils.UtilsClass.GetColor255(170f, 220f, 229f);
        textDisableColor = Utils.UtilsClass.GetColor255(153f, 153f, 153f);
        Set();
    }

    private void OnEnable()
    {
        Set();
    }

    void Set()
    {
        // A new ColorBlock starts with default fields, so every field the tint reads is set here;
        // the selected state reuses the hover color.
        ColorBlock cb = new ColorBlock();
        cb.normalColor = normalColor;
        cb.highlightedColor = hoverColor;
        cb.pressedColor = pressedColor;
        cb.selectedColor = hoverColor;
        cb.disabledColor = disableColor;
        // A multiplier of 1 keeps the colors as given, and state changes fade over 0.1 s.
        cb.colorMultiplier = 1;
        cb.fadeDuration = 0.1f;
        ButtonExtension buttonExtension = GetComponent<ButtonExtension>();
        if (buttonExtension != null)
        {
            buttonExtension.transition = Selectable.Transition.ColorTint;
            // Color tint is multiplied with the graphic's own color, so the image is set to white
            // to show the tint colors unchanged.
            buttonExtension.image.color = Color.white;
            buttonExtension.colors = cb;
            //为按钮的文本设置颜色
            ButtonExtensionProperty buttonExtensionProperty = GetComponent<ButtonExtensionProperty>();
            if (buttonExtensionProperty != null && buttonExtensionProperty.text != null)
            {
                // Only the text's current color is set directly; the hover, pressed and disabled
                // colors are stored for the property component to apply.
                buttonExtensionProperty.text.color = textNormalColor;
                buttonExtensionProperty.textHoverColor = textHoverColor;
                buttonExtensionProperty.textButtonDownColor = textPressedColor;
                buttonExtensionProperty.textDisableColor = textDisableColor;
            }
        }
        // Both component kinds are checked, so an object that has both gets the same scheme on
        // each.
        SelectableExtension selectableExtension = GetComponent<SelectableExtension>();
        if (selectableExtension != null)
        {
            selectableExtension.transition = Selectable.Transition.ColorTint;
            selectableExtension.image.color = Color.white;
            selectableExtension.colors = cb;
            //为按钮的文本设置颜色
            SelectableExtensionProperty selectableExtensionProperty = GetComponent<SelectableExtensionProperty>();
            if (selectableExtensionProperty != null && selectableExtensionProperty.text != null)
            {
                selectableExtensionProperty.text.color = textNormalColor;
                selectableExtensionProperty.textHoverColor = textHoverColor;
                selectableExtensionProperty.textPressColor = textPressedColor;
                selectableExtensionProperty.textDisableColor = textDisableColor;
            }
        }
    }
}
