/// <summary>
/// Unit item plus a shop price field; neither constructor sets the price, and the item type
/// defaults to ShipUnit.
/// </summary>
public class ShopItemUnit : ItemUnit
{
    public ShopPrice price;

    public ShopItemUnit() : base()
    {
    }

    public ShopItemUnit(UnitData unitData, ItemType itemType = ItemType.ShipUnit) : base(unitData, itemType)
    {
    }
}
