/// <summary>
/// A reward that adds a ship slot.
/// </summary>
public class ItemExpansion : Item
{
    public ItemExpansion(ItemType itemType) : base(itemType)
    {
    }
}
