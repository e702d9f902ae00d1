/// <summary>
/// Shop items are paid in coin, taken by stealing, paid in HP or paid by a refit.
/// </summary>
public enum ShopPriceType
{
    Normal,//普通商品
    Steal,//偷卡商品
    Hp,//血量交易商品
    Refit,//改装交易商品
}
