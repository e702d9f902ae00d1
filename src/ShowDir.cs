/// <summary>
/// Four screen directions; left, value 0, is the default.
/// </summary>
public enum ShowDir
{
    left,
    right,
    up,
    down
}
