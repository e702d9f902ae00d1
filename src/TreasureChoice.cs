using System.Collections.Generic;

/// <summary>
/// A pick of one treasure among treasureIDs.
/// </summary>
public class TreasureChoice : Item
{
    public List<int> treasureIDs;

    public TreasureChoice(List<int> treasureIDs, ItemType itemType) : base(itemType)
    {
        this.treasureIDs = treasureIDs;
    }
}
