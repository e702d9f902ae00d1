/// <summary>
/// Two ways to hide something; dark, value 0, is the default.
/// </summary>
public enum HideType
{
    dark,
    invisibal,
}
