/*
 * Listens to the battle slot-sub event and its preview, and hands out one energy when a removal
 * leaves no matching slot. Without a shared pool, the energy takes the removed slot's color. With
 * a shared pool, a Purple-Blue-White energy is given only once the slot list is empty. The preview
 * path checks previewColorSlotList and uses CreatePowerPreview.
 */
using static Define;

/// <summary>
/// 当卡槽没有对应色卡时，送一个
/// </summary>
public class BE_LastColor : BattleEventSkill , IColorSlotSub
{
    public override void InitBattleSkill()
    {
        base.InitBattleSkill();
        Singleton<EventCenter>.Instance().AddEventListener<int>(EventName.colorSlotListSub_battle, OnColorSlotSub);
        Singleton<EventCenter>.Instance().AddEventListener<int>(EventName.colorSlotListSub_battlePreview, OnColorSlotSubPreview);
    }
    protected override void RemoveBattleSkill()
    {
        base.RemoveBattleSkill();
        Singleton<EventCenter>.Instance().RemoveEventListener<int>(EventName.colorSlotListSub_battle, OnColorSlotSub);
        Singleton<EventCenter>.Instance().RemoveEventListener<int>(EventName.colorSlotListSub_battlePreview, OnColorSlotSubPreview);
    }
    public void OnColorSlotSub(int slotRare)
    {
        if (!Define.defineValue.sharedPool)
        {
            // For example, with slots {1, 3} left and slotRare 2, no entry matches, so one energy
            // of (PowerColor)2 is made. If a 2 were still present, the method would return.
            foreach (int i in shipData.colorSlotListBattle)
            {
                if (i == slotRare)
                {
                    return;
                }
            }
            CreatePower(1, (PowerColor)slotRare);
        }
        else
        {
            if (shipData.colorSlotListBattle.Count != 0) return;
            CreatePower(1, new PowerColors(PowerColor.Purple, PowerColor.Blue, PowerColor.White));
        }
    }

    public void OnColorSlotSubPreview(int slotRare)
    {
        if (!Define.defineValue.sharedPool)
        {
            foreach (int i in shipController.previewColorSlotList)
            {
                if (i == slotRare)
                {
                    return;
                }
            }
            CreatePowerPreview(1, (PowerColor)slotRare);
        }
        else
        {
            if (shipController.previewColorSlotList.Count != 0) return;
            CreatePowerPreview(1, new PowerColors(PowerColor.Purple, PowerColor.Blue, PowerColor.White));
        }
    }
}
