/// <summary>
/// A reward that opens the encounter event eventID.
/// </summary>
public class ItemEvent : Item
{
    public int eventID;

    public ItemEvent(int eventID, ItemType itemType) : base(itemType)
    {
        this.eventID = eventID;
    }
}
