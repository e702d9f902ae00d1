/*
 * Swaps the slot refit lists of two chosen units. Check needs at least one unit with slot refits,
 * and Do opens the two-unit selection panel. Select previews a second candidate carrying the first
 * pick's refits. End performs the swap and refreshes both units.
 */
using UnityEngine;
using UnityEngine.Events;
using System.Collections.Generic;
public class OC_SelectExchangeRefit:OptionContent
{
    public override bool Check()
    {
        if (UnitData.GetPlayerSlotRefitedUnitData().Count == 0)
        {
            return false;
        }
        return true;
    }
    public override void Do()
    {
        option.isHangUp = true;
        Singleton<UIManager>.Instance().ShowPanel<SelectUnitPanel>(FilePath.selectUnitPanel, UI_Layer.Middle, delegate (SelectUnitPanel panel)
        {
            panel.Init(Select, End, ToEventOver, ToEventCancel,option.des,2, true);
        });
    }

    UnitData Select(UnitData unitData)
    {
        SelectUnitPanel panel = Singleton<UIManager>.Instance().GetPanel<SelectUnitPanel>(FilePath.selectUnitPanel);
        // The first pick is accepted without any check.
        if (panel.selectInputLists.Count==0)
        {
            return unitData;
        }
        // Both lists are copied, so the checks and the preview never touch either unit's own list.
        List<SlotRefitType> slotsTypeTemp1 = new List<SlotRefitType>();
        foreach (var item in panel.selectInputLists[0].slotRefitTypes)
        {
            slotsTypeTemp1.Add(item);
        }
        List<SlotRefitType> slotsTypeTemp2 = new List<SlotRefitType>();
        foreach (var item in unitData.slotRefitTypes)
        {
            slotsTypeTemp2.Add(item);
        }
        // The swap must be valid both ways: the candidate must accept the first pick's refits, and
        // the first pick must accept the candidate's.
        if (UnitData.CheckSlotRefitChangeable(unitData, slotsTypeTemp1) && UnitData.CheckSlotRefitChangeable(panel.selectInputLists[0], slotsTypeTemp2))
        {
            // Returns a clone rather than the unit, so the preview leaves the real unit unchanged.
            UnitData unitDataCopy = UnitData.Clone(unitData);
            unitDataCopy.slotRefitTypes = slotsTypeTemp1;
            return unitDataCopy;
        }
        return null;
    }
    void End(List<UnitData> unitDatas)
    {
        // Fresh lists are built before assigning, so the two units never share one list instance.
        // Both are read before either is overwritten.
        List<SlotRefitType> slotsTypeTemp1 = new List<SlotRefitType>();
        foreach (var item in unitDatas[0].slotRefitTypes)
        {
            slotsTypeTemp1.Add(item);
        }
        List<SlotRefitType> slotsTypeTemp2 = new List<SlotRefitType>();
        foreach (var item in unitDatas[1].slotRefitTypes)
        {
            slotsTypeTemp2.Add(item);
        }
        unitDatas[0].slotRefitTypes = slotsTypeTemp2;
        unitDatas[1].slotRefitTypes = slotsTypeTemp1;
        UnitData.RefreshPlayerUnit(unitDatas[0]);
        UnitData.RefreshPlayerUnit(unitDatas[1]);
    }
}
