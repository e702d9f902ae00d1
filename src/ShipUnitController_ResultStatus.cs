/// <summary>
/// Four result values, numbered 0 to 3 in declaration order, since none is given explicitly.
/// </summary>
public enum ResultStatus
{
    Damage,
    Clear,
    BeMissed,
    PostDamage,
}
