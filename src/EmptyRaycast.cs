using UnityEngine.UI;

/// <summary>
/// An invisible graphic that only catches raycasts: it gives a control or a drop area a hit
/// area without drawing anything. raycastTarget switches the catching on and off.
/// </summary>
public class EmptyRaycast : MaskableGraphic
{
}
