/// <summary>
/// Marks a panel that UIManager.HideAllPanel leaves open: tips, overlays and other panels that
/// sit above whatever screen is being hidden.
/// </summary>
public interface IHideIgnore
{
}
