using Tool.Database;

/// <summary>
/// A talent offered in a choice.
/// </summary>
public class ItemTalent : Item
{
    public DataTalent dataTalent;

    public ItemTalent(DataTalent dataTalent, ItemType itemType) : base(itemType)
    {
        this.dataTalent = dataTalent;
    }
}
