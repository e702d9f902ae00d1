using Tool.Database;

/// <summary>
/// A ship unit in the bag, on a reward or on a shop shelf. unitData is saved with the run
/// (item.json); the unit itself is shared with whoever handed it over, not copied.
/// </summary>
public class ItemUnit : Item
{
    public UnitData unitData;

    public ItemUnit()
    {
    }

    public ItemUnit(UnitData unitData, ItemType itemType) : base(itemType)
    {
        this.unitData = unitData;
    }

    public ItemUnit(DataShipUnit dataShipUnit, ItemType itemType) : base(itemType)
    {
        this.unitData = new UnitData(dataShipUnit);
    }

    /// <summary>
    /// Raises the unit one level and refreshes the bag; triggerEvent also plays the upgrade sound,
    /// as UnitData.UpgradePlayerUnit does.
    /// </summary>
    public void LvUp(bool triggerEvent)
    {
        unitData.LvUp();
        EventCenter.Instance().EventTrigger(EventName.refreshInventory);
        EventCenter.Instance().EventTrigger<ItemUnit>(EventName.itemRefresh, this);
        if (triggerEvent)
        {
            Singleton<AudioManager>.Instance().PlaySound(FilePath.sound + "Upgrade_2");
        }
    }
}
