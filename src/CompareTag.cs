/// <summary>
/// Comparison operators from Equal to NotEqual; Equal is the default.
/// </summary>
public enum CompareTag
{
    Equal,
    Greater,
    Less,
    GreaterEqual,
    LessEqual,
    NotEqual
}
