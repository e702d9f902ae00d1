/// <summary>
/// A reward that repairs the ship fully.
/// </summary>
public class ItemRestore : Item
{
    public ItemRestore(ItemType itemType) : base(itemType)
    {
    }
}
