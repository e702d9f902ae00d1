/// <summary>
/// Vertical move choices, with Null first as the default value.
/// </summary>
public enum Moves
{
    Null,
    Up,
    Down
}
