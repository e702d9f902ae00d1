/// <summary>
/// DataTreasure.GainType values of the treasures sold in shops; they follow TreasureGain's values
/// in the same column.
/// </summary>
public enum ShopCostType
{
    Resource = 4,//普通商店
    BlackMarket = 5,//黑市
}
