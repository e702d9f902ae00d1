using System.Collections.Generic;

/// <summary>
/// A pick of one talent among talentIDs.
/// </summary>
public class TalentChoice : Item
{
    public List<int> talentIDs;

    public TalentChoice(List<int> talentIDs, ItemType itemType) : base(itemType)
    {
        this.talentIDs = talentIDs;
    }
}
