/// <summary>
/// Unit kind limits for random picks, with Null as default.
/// </summary>
public enum RandomUnitLimit
{
    Null,
    Cannon,
    Support,
}
