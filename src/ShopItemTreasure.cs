/*
 * Treasure item that also carries a shop price field.
 */
using Tool.Database;

public class ShopItemTreasure : ItemTreasure
{
    public ShopPrice price;

    public ShopItemTreasure() : base()
    {
    }

    /// <summary>
    /// The item type defaults to Treasure, and neither constructor sets the price.
    /// </summary>
    public ShopItemTreasure(DataTreasure dataTreasure, ItemType itemType = ItemType.Treasure) : base(dataTreasure, itemType)
    {
    }
}
