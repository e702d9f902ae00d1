/*
 * Lets the player pick two units on opposite sides of the upgrade line and swap their levels.
 * Check needs at least one unupgraded and one upgraded player unit. Do hangs the option up and
 * opens the selection panel with Select as the per-candidate callback and End as the completion
 * callback. Select reads the panel's current picks to preview what a second candidate would
 * become.
 */
using UnityEngine.Events;
using System;
using System.Collections.Generic;
public class OC_SelectExchangeLV:OptionContent
{
    public override bool Check()
    {
        if (UnitData.GetPlayerUnitsByUnupgraded().Count == 0)
        {
            return false;
        }
        if (UnitData.GetPlayerUnitsByUpgraded().Count == 0)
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
            panel.Init(Select, End,ToEventOver, ToEventCancel, option.des, 2,true) ;
        });
    }

    UnitData Select(UnitData unitData)
    {
        SelectUnitPanel panel = Singleton<UIManager>.Instance().GetPanel<SelectUnitPanel>(FilePath.selectUnitPanel);
        // The first pick is taken as is, and a unit that is already picked comes back unchanged.
        if (panel.selectInputLists.Count == 0)
        {
            return unitData;
        }
        if (panel.selectInputLists.Contains(unitData))
        {
            return unitData;
        }
        // A level 1 candidate against a first pick of level 2 or more is previewed as a clone
        // raised one level, or null if LvUp fails.
        if (unitData.lv == 1 && panel.selectInputLists[0].lv >= 2)
        {
            UnitData u = UnitData.Clone(unitData);
            if (!u.LvUp())
            {
                return null;
            }
            return u;
        }
        // The reverse case previews a clone lowered one level. Two picks on the same side (both
        // level 1, or both 2 or more) fall through to null.
        if (unitData.lv >= 2 && panel.selectInputLists[0].lv == 1)
        {
            UnitData u = UnitData.Clone(unitData);
            if (!u.LvDown())
            {
                return null;
            }
            return u;
        }
        return null;
    }
    void End(List<UnitData> unitDatas)
    {
        // Swaps whole levels, so levels 1 and 3 become 3 and 1. Both levels are read before either
        // is written, and at least two units are assumed.
        int lv = unitDatas[0].lv;
        int lv2 = unitDatas[1].lv;
        unitDatas[0].SetLV(lv2);
        unitDatas[1].SetLV(lv);
        UnitData.RefreshPlayerUnit(unitDatas[0]);
        UnitData.RefreshPlayerUnit(unitDatas[1]);
    }

}
