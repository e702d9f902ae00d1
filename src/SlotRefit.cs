/*
 * Event options that add slot refits to the player's units. Each one pairs a Check that scans
 * GetPlayerUnits for at least one eligible unit with a Do that sets option.isHangUp and opens a
 * unit panel. The ChangeUnitPanel options pass a Change callback that returns null for an
 * ineligible unit, or else a clone carrying the refits taken from args. The SelectUnitPanel
 * options pass an OnSelect filter and a SelectOver callback that alters the chosen units and
 * refreshes them. In the ByRare and ByType variants, args[0] is a filter value and the refit codes
 * start at args[1].
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Lean.Localization;
using Tool.Database;

public class OC_SlotRefit : OptionContent
{
    public override bool Check()
    {
        // Here args holds only refit codes, so the whole array is the list to test.
        List<int> refits = args.ToList();
        List<UnitData> unitDatas = UnitData.GetPlayerUnits();
        foreach (UnitData unitData in unitDatas)
        {
            if (UnitData.CheckSlotRefitable(unitData, refits))
            {
                return true;
            }
        }

        return false;
    }
    public override void Do()
    {
        option.isHangUp = true;
        Singleton<UIManager>.Instance().ShowPanel<ChangeUnitPanel>(FilePath.changeUnitPanel, UI_Layer.Middle, panel =>
        {
            List<SlotRefitType> refits = new List<SlotRefitType>();
            for (int i = 0; i < args.Length; i++)
            {
                refits.Add((SlotRefitType)args[i]);
            }
            panel.Init(Change, ToEventOver, ToEventCancel, option.des);
        });
    }

    /// <summary>
    /// The panel calls this with a candidate unit. It returns null for a unit that cannot take the
    /// refits, and otherwise a clone with the refits added through CloneSlotRefitsAndAdd.
    /// </summary>
    private UnitData Change(UnitData unitData)
    {
        List<int> refits = args.ToList();
        if (UnitData.CheckSlotRefitable(unitData, refits))
        {
            UnitData retUnitData = UnitData.Clone(unitData);
            retUnitData.CloneSlotRefitsAndAdd(refits);
            return retUnitData;
        }
        return null;
    }
}

public class OC_SlotRefitByRare : OptionContent
{
    public override bool Check()
    {
        List<int> refits = args.ToList();
        // Dropping index 0 leaves only the refit codes; e.g. args 2, 5, 7 means only Rare 2 units
        // are tested against refits 5 and 7.
        refits.RemoveAt(0);
        List<UnitData> unitDatas = UnitData.GetPlayerUnits();
        foreach (UnitData unitData in unitDatas)
        {
            if (unitData.GetData().Rare == args[0])
                if (UnitData.CheckSlotRefitable(unitData, refits))
                {
                    return true;
                }
        }

        return false;
    }

    public override void Do()
    {
        option.isHangUp = true;
        Singleton<UIManager>.Instance().ShowPanel<ChangeUnitPanel>(FilePath.changeUnitPanel, UI_Layer.Middle, panel =>
        {
            List<SlotRefitType> refits = new List<SlotRefitType>();
            for (int i = 1; i < args.Length; i++)
            {
                refits.Add((SlotRefitType)args[i]);
            }
            panel.Init(Change, ToEventOver, ToEventCancel, option.des);
        });
    }

    UnitData Change(UnitData unitData)
    {
        // Rarity is checked again here, so a unit with a different Rare yields null before any
        // refit test runs.
        if (unitData.GetData().Rare != args[0])
            return null;
        List<int> refits = new List<int>();
        for (int i = 1; i < args.Length; i++)
        {
            refits.Add(args[i]);
        }
        if (UnitData.CheckSlotRefitable(unitData, refits))
        {
            UnitData retUnitData = UnitData.Clone(unitData);
            retUnitData.CloneSlotRefitsAndAdd(refits);
            return retUnitData;
        }
        return null;
    }
}

public class OC_SlotRefitByType : OptionContent
{
    public override bool Check()
    {
        List<int> refits = args.ToList();
        refits.RemoveAt(0);
        List<UnitData> unitDatas = UnitData.GetPlayerUnits();
        foreach (UnitData unitData in unitDatas)
        {
            // This uses the same args layout as the rarity variant, but args[0] is compared with
            // the unit data's Type.
            if (unitData.GetData().Type == args[0])
                if (UnitData.CheckSlotRefitable(unitData, refits))
                {
                    return true;
                }
        }

        return false;
    }

    public override void Do()
    {
        option.isHangUp = true;
        Singleton<UIManager>.Instance().ShowPanel<ChangeUnitPanel>(FilePath.changeUnitPanel, UI_Layer.Middle, panel =>
        {
            List<SlotRefitType> refits = new List<SlotRefitType>();
            for (int i = 1; i < args.Length; i++)
            {
                refits.Add((SlotRefitType)args[i]);
            }
            panel.Init(Change, ToEventOver, ToEventCancel, option.des);
        });
    }

    UnitData Change(UnitData unitData)
    {
        if (unitData.GetData().Type != args[0])
            return null;
        List<int> refits = new List<int>();
        for (int i = 1; i < args.Length; i++)
        {
            refits.Add(args[i]);
        }
        if (UnitData.CheckSlotRefitable(unitData, refits))
        {
            UnitData retUnitData = UnitData.Clone(unitData);
            retUnitData.CloneSlotRefitsAndAdd(refits);
            return retUnitData;
        }
        return null;
    }
}

public class OC_SlotRefitRandomGood : OptionContent
{
    public override bool Check()
    {
        List<UnitData> unitDatas = UnitData.GetPlayerUnits();
        foreach (UnitData unitData in unitDatas)
        {
            // A unit counts when its data lists at least one power slot.
            if (unitData.GetData().PowerSlot.Length != 0)
                return true;
        }
        return false;
    }
    public override void Do()
    {
        option.isHangUp = true;
        Singleton<UIManager>.Instance().ShowPanel<SelectUnitPanel>(FilePath.selectUnitPanel, UI_Layer.Middle, panel =>
        {
            panel.Init(OnSelect, SelectOver, ToEventOver, ToEventCancel, option.des);
        });
    }
    private UnitData OnSelect(UnitData unitData)
    {
        if (unitData.GetData().PowerSlot.Length != 0)
            return unitData;
        else
            return null;
    }

    /// <summary>
    /// Each unit the panel returns first gets UnitGetGoodRefits and then goes to RefreshPlayerUnit.
    /// </summary>
    private void SelectOver(List<UnitData> unitDatas)
    {
        foreach (var unitData in unitDatas)
        {
            UnitData.UnitGetGoodRefits(unitData);
            UnitData.RefreshPlayerUnit(unitData);
        }
    }
}


public class OC_SlotRefitTwoChangeSlotAddLoadLimit : OptionContent
{
    public override bool Check()
    {
        List<UnitData> unitDatas = UnitData.GetPlayerUnits();
        int count = 0;
        foreach (UnitData unitData in unitDatas)
        {
            // The scan stops at the second unit with power slots, matching the 2 that Do passes to
            // the panel.
            if (unitData.GetData().PowerSlot.Length != 0)
                count++;
            if (count >= 2)
                return true;
        }
        return false;
    }
    public override void Do()
    {
        option.isHangUp = true;
        Singleton<UIManager>.Instance().ShowPanel<SelectUnitPanel>(FilePath.selectUnitPanel, UI_Layer.Middle, panel =>
        {
            panel.Init(OnSelect, SelectOver, ToEventOver, ToEventCancel, option.des, 2);
        });
    }
    private UnitData OnSelect(UnitData unitData)
    {
        if (unitData.GetData().PowerSlot.Length != 0)
            return unitData;
        else
            return null;
    }

    private void SelectOver(List<UnitData> unitDatas)
    {
        // Both rarity lists are captured before either unit's slotRefitTypes changes, so each unit
        // receives the other's rarities as they were read at the start.
        List<int> unitData1Rare = UnitData.GetSlotsRares(unitDatas[0]);
        List<int> unitData2Rare = UnitData.GetSlotsRares(unitDatas[1]);
        // Each unit gets ClearSlot, then one refit for each rarity of the other unit cast as rare
        // minus one, then AddEquiptLimit. E.g. if the second unit's rarities are 1 and 3, the
        // first unit gains ClearSlot, (SlotRefitType)0, (SlotRefitType)2 and AddEquiptLimit.
        unitDatas[0].slotRefitTypes.Add(SlotRefitType.ClearSlot);
        foreach (var rare in unitData2Rare)
        {
            unitDatas[0].slotRefitTypes.Add((SlotRefitType)(rare - 1));
        }
        unitDatas[0].slotRefitTypes.Add(SlotRefitType.AddEquiptLimit);
        unitDatas[1].slotRefitTypes.Add(SlotRefitType.ClearSlot);
        foreach (var rare in unitData1Rare)
        {
            unitDatas[1].slotRefitTypes.Add((SlotRefitType)(rare - 1));
        }
        unitDatas[1].slotRefitTypes.Add(SlotRefitType.AddEquiptLimit);
        // Both units are refreshed only after both refit lists are complete.
        UnitData.RefreshPlayerUnit(unitDatas[0]);
        UnitData.RefreshPlayerUnit(unitDatas[1]);
    }
}

public class OC_SlotRefit_Duplicate : OptionContent
{
    public override bool Check()
    {
        List<UnitData> unitDatas = UnitData.GetPlayerSlotRefitedUnitData();
        if (unitDatas.Count == 0)
            return false;
        foreach (var unitData in unitDatas)
        {
            List<int> refits = new List<int>();
            // Only the unit's last refit is tested, as a one-element list.
            refits.Add((int)unitData.slotRefitTypes[unitData.slotRefitTypes.Count - 1]);
            if (UnitData.CheckSlotRefitable(unitData, refits))
            {
                return true;
            }
        }
        return false;
    }
    public override void Do()
    {
        option.isHangUp = true;
        Singleton<UIManager>.Instance().ShowPanel<ChangeUnitPanel>(FilePath.changeUnitPanel, UI_Layer.Middle, panel =>
        {
            List<SlotRefitType> refits = new List<SlotRefitType>();
            refits.Add(SlotRefitType.Duplicate);
            panel.Init(Change, ToEventOver, ToEventCancel, option.des);
        });
    }

    UnitData Change(UnitData unitData)
    {
        // A unit with no refits yields null, since it has nothing to repeat.
        if (unitData.slotRefitTypes.Count == 0)
            return null;
        List<int> refits = new List<int>();
        // Every existing refit is collected in order; e.g. a unit holding A then B tests and adds
        // the list A, B.
        foreach (var refit in unitData.slotRefitTypes)
        {
            refits.Add((int)refit);
        }
        if (UnitData.CheckSlotRefitable(unitData, refits))
        {
            UnitData retUnitData = UnitData.Clone(unitData);
            retUnitData.CloneSlotRefitsAndAdd(refits);
            return retUnitData;
        }
        return null;
    }
}
