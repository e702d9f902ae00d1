using System.Collections.Generic;

/// <summary>
/// An extra pick of one treasure among treasureIDs, beside the bounty's own treasure choice.
/// </summary>
public class ExtraTreasureChoice : Item
{
    public List<int> treasureIDs;

    public ExtraTreasureChoice(List<int> treasureIDs, ItemType itemType) : base(itemType)
    {
        this.treasureIDs = treasureIDs;
    }
}
