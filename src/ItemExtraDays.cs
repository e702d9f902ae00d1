/// <summary>
/// A reward of num extra vacation days.
/// </summary>
public class ItemExtraDays : Item
{
    public int num;

    public ItemExtraDays(int num, ItemType itemType) : base(itemType)
    {
        this.num = num;
    }
}
