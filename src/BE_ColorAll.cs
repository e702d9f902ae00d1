/*
 * Subscribes to the slot-use and slot-use-preview events and adds Purple, Blue and White to the
 * energy in each, whatever the slot rarity. The preview handler mirrors the real one, so shown
 * results match.
 */
using static Define;

/// <summary>
/// 所有卡槽获得紫蓝白
/// </summary>
public class BE_ColorAll : BattleEventSkill, IColorSlotUse
{
    public override void InitBattleSkill()
    {
        base.InitBattleSkill();
        Singleton<EventCenter>.Instance().AddEventListener<int, EnergyData>(EventName.colorSlotListUse, OnColorSlotUse);
        Singleton<EventCenter>.Instance().AddEventListener<int, EnergyDataPreview>(EventName.colorSlotListUsePreview, OnColorSlotUsePreview);
    }
    /// <summary>
    /// Unsubscribes the same two handlers that InitBattleSkill added. Each pair must keep the same
    /// event name and handler, or the listener stays after the event is removed.
    /// </summary>
    protected override void RemoveBattleSkill()
    {
        base.RemoveBattleSkill();
        Singleton<EventCenter>.Instance().RemoveEventListener<int, EnergyData>(EventName.colorSlotListUse, OnColorSlotUse);
        Singleton<EventCenter>.Instance().RemoveEventListener<int, EnergyDataPreview>(EventName.colorSlotListUsePreview, OnColorSlotUsePreview);
    }
    public void OnColorSlotUse(int slotRare, EnergyData energyData)
    {
        energyData.AddColors(new PowerColors(PowerColor.Purple, PowerColor.Blue, PowerColor.White));
    }
    public void OnColorSlotUsePreview(int slotRare, EnergyDataPreview energyDataPreview)
    {
        energyDataPreview.AddColors(new PowerColors(PowerColor.Purple, PowerColor.Blue, PowerColor.White));
    }
}
