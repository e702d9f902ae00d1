/// <summary>
/// A star-coin reward of num coins.
/// </summary>
public class ItemCoin : Item
{
    public int num;

    public ItemCoin(int num, ItemType itemType) : base(itemType)
    {
        this.num = num;
    }
}
