/// <summary>
/// Something the player can be given or sold: a unit, a treasure, coins, a choice… The subclass
/// holds what it gives; itemType tells the reward and shop cells which kind it is.
/// </summary>
public class Item
{
    public ItemType itemType;

    public Item()
    {
    }

    public Item(ItemType itemType)
    {
        this.itemType = itemType;
    }
}
