/// <summary>
/// Rarity limits for random picks; Null, value 0, is the default.
/// </summary>
public enum RandomRareLimit
{
    Null,
    OnlyRare_1,
    OnlyRare_2,
    OnlyRare_3,
    Rare2PlusAndRare3,
}
