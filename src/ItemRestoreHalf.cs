/// <summary>
/// The repair reward given instead of ItemRestore under the half-repair advance.
/// </summary>
public class ItemRestoreHalf : Item
{
    public ItemRestoreHalf(ItemType itemType) : base(itemType)
    {
    }
}
