using System.Collections.Generic;

/// <summary>
/// A free pick of one unit among unitDatas.
/// </summary>
public class ItemChoice : Item
{
    public List<UnitData> unitDatas;

    public ItemChoice(List<UnitData> unitDatas, ItemType itemType) : base(itemType)
    {
        this.unitDatas = unitDatas;
    }
}
