/// <summary>
/// An extra coin reward from the bounty's extraCoinItem list; num is the entry.
/// </summary>
public class ItemExtraCoin : Item
{
    public int num;

    public ItemExtraCoin(int num, ItemType itemType) : base(itemType)
    {
        this.num = num;
    }
}
