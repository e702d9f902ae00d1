/*
 * Rewrites every slot of one chosen unit to a single rare color picked by args[0] (1, 2 or 3) and
 * marks the bounty finished. Check passes when any player unit has a slot rare that differs from
 * args[0]. Do opens the change panel with Change as the callback that builds the result.
 */
using UnityEngine;
using Utils;
using Tool.Database;
public class OC_SelectToOneColor_Bounty:OptionContent
{
    public override bool Check()
    {
        foreach (var item in UnitData.GetPlayerUnits())
        {
            var slots = UnitData.GetSlotsRares(item);
            foreach (var item2 in slots)
            {
                if (item2!=args[0])
                {
                    return true;
                }
            }
        }
        return false;
    }
    public override void Do()
    {
        option.isHangUp=true;
        Singleton<UIManager>.Instance().ShowPanel<ChangeUnitPanel>(FilePath.changeUnitPanel, UI_Layer.Middle, delegate (ChangeUnitPanel panel)
        {
            panel.Init(Change, ToEventOver, ToEventCancel, option.des, 1, false);
        });
        // Called in Do itself, not from the change or cancel callbacks.
        SetBountyFinished();
    }
    UnitData Change(UnitData unitData)
    {
        // The slot count is read from the original before cloning. The clone gets its own copy of
        // the refit list, then ClearSlot, then one Add entry per slot. For example, 3 slots with
        // args[0]=2 gives ClearSlot, AddBlue, AddBlue, AddBlue.
        int num = UnitData.GetSlotsRares(unitData).Count;
        UnitData unitData2 = UnitData.Clone(unitData);
        unitData2.CopySlotRefitTypes();
        unitData2.slotRefitTypes.Add(SlotRefitType.ClearSlot);
        // Any other args[0] adds only ClearSlot.
        if (args[0] == 1)
        {
            for (int i = 0; i < num; i++)
            {
                unitData2.slotRefitTypes.Add(SlotRefitType.AddWhite);
            }
        }
        else if (args[0] == 2)
        {
            for (int i = 0; i < num; i++)
            {
                unitData2.slotRefitTypes.Add(SlotRefitType.AddBlue);
            }
        }
        else if (args[0] == 3)
        {
            for (int i = 0; i < num; i++)
            {
                unitData2.slotRefitTypes.Add(SlotRefitType.AddPurple);
            }
        }
        return unitData2;
    }

}
