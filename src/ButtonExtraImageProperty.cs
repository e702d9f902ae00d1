/// <summary>
/// An image under a ButtonExtension that follows the button's state with its own colours, beside
/// the button's own tint, as SelectableExtraImageProperty does for a SelectableExtension. Disabling
/// the component leaves the image's colour to the code (a cell showing an item's own sprite turns
/// it off).
/// </summary>
public class ButtonExtraImageProperty : SelectableExtraImageProperty
{
}
