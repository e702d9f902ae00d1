/// <summary>
/// DataTreasure.GainType values of the treasures a shop may sell. The shops draw from the run's
/// treasure pool, which holds GainType 0 and 1 only, so these share the first two values of the
/// column.
/// </summary>
public enum ShopCostType
{
    Resource = 0,//普通商店
    BlackMarket = 1,//黑市
}
