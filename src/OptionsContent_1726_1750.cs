/*
 * Event options for an event system, each overriding some of OnOptionInit, Check and Do from
 * OptionContent: they grant treasures, offer treasure or unit choice panels, upgrade units, or
 * trade days and coins through counters in Define.defineValue.talentGlobal. OnOptionInit picks the
 * concrete treasure or unit, fills the description placeholder and sets option.isHide when nothing
 * can be offered. Check then reports availability, often just testing the field OnOptionInit set,
 * and Do applies the effect using that same field, so these classes expect OnOptionInit to run
 * first. Panel-driven options set option.isHangUp and finish through ToEventOver or ToEventCancel
 * callbacks.
 */
using System.Collections.Generic;
using System.Linq;
using Tool.Database;
using UnityEngine;
using UnityEngine.Events;
using Utils;

/// <summary>
/// Grants one treasure whose id is read with GetDicValue under this option's eventID, so the id has
/// to be stored there before the option is initialised.
/// </summary>
public class OC_TreasureByDic : OptionContent
{
    private ItemTreasure itemTreasure;
    public override void OnOptionInit(ref string des)
    {
        // A dataTreasure of null means the id matched no treasure data; the option is hidden and
        // Do later returns without granting anything.
        itemTreasure = new ItemTreasure(GetDicValue(option.eventID), ItemType.Treasure);
        if (itemTreasure.dataTreasure == null)
        {
            option.isHide = true;
            return;
        }

        // The item is registered with SignItemInfo only when ReplayceOrder reports that it
        // replaced the placeholder, so a description without the placeholder shows no item info.
        if (ReplayceOrder(ref des,itemTreasure.dataTreasure.Name.TranslateLean(), RareColor.GetColorByRare(itemTreasure.dataTreasure.Rare)))
        {
            SignItemInfo(itemTreasure);
        }
    }
    public override void Do()
    {
        if (itemTreasure.dataTreasure == null)
        {
            return;
        }

        // Do reads itemTreasure directly, so it relies on OnOptionInit having assigned it.
        Singleton<ItemManager>.Instance().AddTreasure(itemTreasure);

        // Appends the coloured treasure name to the next description after the treasure is added.
        AddNextDesTranslatedRalace(itemTreasure.dataTreasure.Name.TranslateLean(), RareColor.GetColorByRare(itemTreasure.dataTreasure.Rare));
    }

}

/// <summary>
/// Same flow as OC_TreasureByDic, but the GetDicValue key is args[0] instead of option.eventID, so
/// one configured key can be shared across events.
/// </summary>
public class OC_TreasureByDicEventID : OptionContent
{
    private ItemTreasure itemTreasure;
    public override void OnOptionInit(ref string des)
    {
        itemTreasure = new ItemTreasure(GetDicValue(args[0]), ItemType.Treasure);
        if (itemTreasure.dataTreasure == null)
        {
            option.isHide = true;
            return;
        }

        if (ReplayceOrder(ref des, itemTreasure.dataTreasure.Name.TranslateLean(), RareColor.GetColorByRare(itemTreasure.dataTreasure.Rare)))
        {
            SignItemInfo(itemTreasure);
        }
    }
    public override void Do()
    {
        if (itemTreasure.dataTreasure == null)
        {
            return;
        }
        Singleton<ItemManager>.Instance().AddTreasure(itemTreasure);
        AddNextDesTranslatedRalace(itemTreasure.dataTreasure.Name.TranslateLean(), RareColor.GetColorByRare(itemTreasure.dataTreasure.Rare));
    }
}

/// <summary>
/// Offers a pick from treasureChoiceNum + 1 random treasures; the roll happens in Check, so the
/// list shown by Do is the one rolled at the latest Check.
/// </summary>
public class OC_TreasureChoice : OptionContent
{
    private List<DataTreasure> dataTreasures;
    public override bool Check()
    {
        // Exactly one arg is cast to a RandomRareLimit; with zero or several args the roll uses
        // RandomRareLimit.Null.
        if (args.Length == 1)
        {
            dataTreasures = RandomTypes.RandomByTreasureChoicesByRandomType(Define.defineValue.treasureChoiceNum + 1, (RandomRareLimit)args[0], null, "key_" + GetType().Name);
        }
        else
        {
            dataTreasures = RandomTypes.RandomByTreasureChoicesByRandomType(Define.defineValue.treasureChoiceNum + 1, RandomRareLimit.Null, null, "key_" + GetType().Name);
        }

        // An empty roll makes the option unavailable instead of opening an empty panel.
        if (dataTreasures.Count == 0)
        {
            return false;
        }
        return true;
    }
    public override void Do()
    {
        // isHangUp keeps the event open while the panel is up; the callback closes it.
        option.isHangUp = true;
        // The callback ends the event whether or not a treasure was chosen.
        Singleton<WantedManager>.Instance().ShowTreasureChioce(dataTreasures, null, (bool chosen) =>
        {
            ToEventOver();
        }, true);
    }
}

/// <summary>
/// Args are read as [count offset, value passed on to ShowTreasureChioces, rare limit]; all three
/// must be present.
/// </summary>
public class OC_TreasureChoices : OptionContent
{
    private List<DataTreasure> dataTreasures;
    public override bool Check()
    {
        // Candidate count is treasureChoiceNum + args[0] - 2; for example with treasureChoiceNum 3
        // and args[0] 2 it rolls 3 treasures, with args[0] 4 it rolls 5.
        dataTreasures = dataTreasures = RandomTypes.RandomByTreasureChoicesByRandomType(Define.defineValue.treasureChoiceNum + args[0] - 2, (RandomRareLimit)args[2], null, "key_" + GetType().Name);

        if (dataTreasures.Count == 0)
        {
            return false;
        }
        return true;
    }
    public override void Do()
    {
        option.isHangUp = true;
        Singleton<WantedManager>.Instance().ShowTreasureChioces(dataTreasures, args[1], null, (bool chosen) =>
        {
            // Declining the choice redirects the option: with two jump ids the second one is used,
            // otherwise the current option.jumpID is incremented by one.
            if (!chosen)
            {
                if (jumpID.Length == 2)
                {
                    option.jumpID = jumpID[1];
                }
                else
                {
                    option.jumpID += 1;
                }
            }
            // Reached in both branches, so the event always ends after the panel closes.
            ToEventOver();
        }, true);
    }
}

/// <summary>
/// Grants every treasure whose id is listed in args, in order.
/// </summary>
public class OC_Treasures : OptionContent
{
    private List<ItemTreasure> itemTreasures = new List<ItemTreasure>();
    public override void OnOptionInit(ref string des)
    {
        // Every arg is added even when its data is missing, which keeps itemTreasures[i] aligned
        // with args[i]; invalid entries are skipped for the description and for granting.
        for (int i = 0; i < args.Length; i++)
        {
            itemTreasures.Add(new ItemTreasure(args[i], ItemType.Treasure));
            if (itemTreasures[i].dataTreasure != null)
            {
                if (ReplayceOrder(ref des, itemTreasures[i].dataTreasure.Name.TranslateLean(), RareColor.GetColorByRare(itemTreasures[i].dataTreasure.Rare)))
                {
                    SignItemInfo(itemTreasures[i]);
                }
            }
        }
    }
    public override void Do()
    {
        // Entries with null dataTreasure are skipped, so a mix of valid and invalid ids grants
        // only the valid ones, each with its own next-description line.
        foreach (ItemTreasure itemTreasure in itemTreasures)
        {
            if (itemTreasure.dataTreasure != null)
            {
                Singleton<ItemManager>.Instance().AddTreasure(itemTreasure);
                AddNextDesTranslatedRalace(itemTreasure.dataTreasure.Name.TranslateLean(), RareColor.GetColorByRare(itemTreasure.dataTreasure.Rare));
            }
        }
    }

}

/// <summary>
/// Grants every treasure in the id list stored with GetDicListValue under args[0].
/// </summary>
public class OC_TreasuresByDicList : OptionContent
{
    private List<ItemTreasure> itemTreasures = new List<ItemTreasure>();
    public override void OnOptionInit(ref string des)
    {
        List<int> tempIDs = GetDicListValue(args[0]);
        // A missing list hides the option; an existing but empty list produces no items and is
        // hidden by the count test below.
        if (tempIDs == null)
        {
            option.isHide = true;
            return;
        }
        foreach (int id in tempIDs)
        {
            itemTreasures.Add(new ItemTreasure(id, ItemType.Treasure));
        }
        if (itemTreasures.Count == 0)
        {
            option.isHide = true;
            return;
        }
        // Ids that match no treasure data stay in the list but are skipped here and in Do, so the
        // option still shows when at least one id was listed.
        foreach (ItemTreasure itemTreasure in itemTreasures)
        {
            if (itemTreasure.dataTreasure != null)
            {
                if (ReplayceOrder(ref des, itemTreasure.dataTreasure.Name.TranslateLean(), RareColor.GetColorByRare(itemTreasure.dataTreasure.Rare)))
                {
                    SignItemInfo(itemTreasure);
                }
            }
        }
    }
    public override void Do()
    {
        foreach (ItemTreasure itemTreasure in itemTreasures)
        {
            if (itemTreasure.dataTreasure != null)
            {
                Singleton<ItemManager>.Instance().AddTreasure(itemTreasure);
                AddNextDesTranslatedRalace(itemTreasure.dataTreasure.Name.TranslateLean(), RareColor.GetColorByRare(itemTreasure.dataTreasure.Rare));
            }
        }
    }
}

/// <summary>
/// Offers one random rarity-3 ship unit and records it so the same event does not offer it again,
/// then grants it together with treasure 4008.
/// </summary>
public class OC_TryUnit_1720 : OptionContent
{
    private UnitData unitData;
    public override bool Check()
    {
        // unitData is set only by OnOptionInit and cleared by Do, so the option is unavailable
        // before initialisation and after it has been used.
        if (unitData == null)
        {
            return false;
        }
        return true;
    }
    public override void OnOptionInit(ref string des)
    {
        // The list stored under this event's id is passed to the roll, and the picked unit's id is
        // recorded under the same key just after.
        List<int> ids = GetDicListValue(option.eventID);
        // The roll is limited to RandomRareLimit.OnlyRare_3 with no unit-type limit.
        unitData = RandomTypes.RandomByShipUnitByRandomType(RandomRareLimit.OnlyRare_3, RandomUnitLimit.Null, 0, ids, "key_" + GetType().Name);
        if (unitData != null)
        {
            SetDicListValue(option.eventID, unitData.id);
        }
        else
        {
            option.isHide = true;
            return;
        }


        if (ReplayceOrder(ref des, unitData.GetData().Name.TranslateLean(), RareColor.GetColorByRare(unitData.GetData().Rare)))
        {
            SignItemInfo(new ItemUnit(unitData, ItemType.ShipUnit));
        }
    }
    public override void Do()
    {

        Singleton<ItemManager>.Instance().AddItem(unitData);
        Singleton<ItemManager>.Instance().AddTreasure(4008);
        // Records the unit's data ID under global key 1720, while the per-event list above stores
        // unitData.id.
        SetDicListValueGlobal(1720, unitData.GetData().ID);
        // Clearing the field makes Check return false afterwards.
        unitData = null;
    }
}

/// <summary>
/// Shows a one-pick panel of units rolled alternately from two sources, args[0] for even slots and
/// args[1] for odd slots.
/// </summary>
public class OC_TwoSideChoice : OptionContent
{
    public override bool Check()
    {
        // Available as soon as any single slot roll succeeds; with unitChoiceNum 1 only args[0] is
        // ever tested.
        for (int i = 0; i < Define.defineValue.unitChoiceNum; i++)
        {
            if (i % 2 == 0)
            {
                if (RandomTypes.RandomByShipUnitByRandomTypeByGenera(args[0]) != null)
                {
                    return true;
                }
            }
            else
            {
                if (RandomTypes.RandomByShipUnitByRandomTypeByGenera(args[1]) != null)
                {
                    return true;
                }
            }
        }
        return false;
    }
    public override void Do()
    {
        option.isHangUp = true;
        List<UnitData> unitDatas = new List<UnitData>();
        List<int> ids = new List<int>();
        // num shifts the starting parity: with unitChoiceNum 3 and num 1 the loop runs i = 1, 2,
        // 3, rolling from args[1], args[0], args[1].
        int num = UtilsClass.RandomRange(0, 2, "key_" + GetType().Name);
        for (int i = num; i < Define.defineValue.unitChoiceNum + num; i++)
        {
            if (i % 2 == 0)
            {
                UnitData unitData = RandomTypes.RandomByShipUnitByRandomTypeByGenera(args[0],RandomRareLimit.Null,RandomUnitLimit.Null,0,ids,"key_" + GetType().Name);
                if (unitData != null)
                {
                    unitDatas.Add(unitData);
                    // Each picked id is added to ids, which is passed to the following rolls in
                    // this loop.
                    ids.Add(unitData.id);
                }
            }
            else
            {
                UnitData unitData = RandomTypes.RandomByShipUnitByRandomTypeByGenera(args[1],RandomRareLimit.Null,RandomUnitLimit.Null,0,ids,"key_" + GetType().Name);
                if (unitData != null)
                {
                    unitDatas.Add(unitData);
                    ids.Add(unitData.id);
                }
            }
        }
        // Failed rolls are simply missing, so the panel may show fewer than unitChoiceNum units.
        Singleton<UIManager>.Instance().ShowPanelForceNew<ChoicePanel>(FilePath.choicePanel, UI_Layer.Top, (ChoicePanel panel) =>
        {
            List<ItemUnit> items = new List<ItemUnit>();
            foreach (UnitData unitData in unitDatas)
            {
                items.Add(new ItemUnit(unitData, ItemType.ShipUnit));
            }
            panel.Init(items, 1, null, (bool cancel) =>
            {
                // The event ends whatever the panel reports.
                ToEventOver();
            },false,true);
        });
    }
}

/// <summary>
/// Upgrades one unit chosen in ChangeUnitPanel and applies the slot refits listed in args.
/// </summary>
public class OC_UpgradeAndSlotRefit : OptionContent
{
    public override bool Check()
    {
        // Needs at least one upgradeable unit for which CheckSlotRefitable accepts the slot list
        // from args.
        List<UnitData> unitDatas = UnitData.GetUpgradeableUnitData();
        if (unitDatas.Count == 0)
        {
            return false;
        }
        List<int> slots = args.ToList();
        foreach (UnitData unitData in unitDatas)
        {
            if (UnitData.CheckSlotRefitable(unitData, slots))
            {
                return true;
            }
        }
        return false;
    }
    public override void Do()
    {
        option.isHangUp = true;
        Singleton<UIManager>.Instance().ShowPanel<ChangeUnitPanel>(FilePath.changeUnitPanel, UI_Layer.Middle, (ChangeUnitPanel panel) =>
        {
            panel.Init(Change, ToEventOver, ToEventCancel, option.des, 1);
        });
    }
    /// <summary>
    /// Called by the panel for the selected unit; returns the upgraded unit, or null when LvUp
    /// fails or the slots are not refitable.
    /// </summary>
    private UnitData Change(UnitData unitData)
    {
        UnitData temp = UnitData.Clone(unitData);
        if (!temp.LvUp())
        {
            return null;
        }
        List<int> slots = args.ToList();
        // Refitability is tested on the unit passed in, while LvUp and the refits are applied to
        // temp.
        if (UnitData.CheckSlotRefitable(unitData, slots))
        {
            temp.CloneSlotRefitsAndAdd(slots);
            return temp;
        }
        return null;
    }
}

/// <summary>
/// Upgrades one randomly picked upgradeable unit and shows its current and upgraded forms.
/// </summary>
public class OC_UpgradeRandomUnit : OptionContent
{
    private UnitData unitData;
    public override void OnOptionInit(ref string des)
    {
        unitData = GetRandomUpgradeableUnit(null, "key_" + GetType().Name);
        if (unitData == null)
        {
            // With no candidate the placeholder "[order]" becomes the translated word "Unit" so no
            // raw tag is shown; the option stays visible but Check rejects it.
            des = des.Replace("[" + order.ToString() + "]", "Unit".TranslateLean());
            return;
        }

        if (ReplayceOrder(ref des, unitData.GetData().Name.TranslateLean(), RareColor.GetColorByRare(unitData.GetData().Rare)))
        {
            SignItemInfo(new ItemUnit(unitData, ItemType.ShipUnit));
            // The second SignItemInfo shows a preview built with CloneUp next to the current unit.
            SignItemInfo(new ItemUnit(UnitData.CloneUp(unitData), ItemType.ShipUnit));
        }
    }
    public override bool Check()
    {
        if (unitData == null)
        {
            return false;
        }
        return true;
    }
    public override void Do()
    {
        UnitData.UpgradePlayerUnit(unitData);
        AddNextDesTranslatedRalace(unitData.GetData().Name.TranslateLean(), RareColor.GetColorByRare(unitData.GetData().Rare));
    }
}

/// <summary>
/// Picks at random one of the player's units whose id is listed in args and that can still be
/// upgraded.
/// </summary>
public class OC_UpgradeRandomUnitByID : OptionContent
{
    private List<UnitData> unitDatas = new List<UnitData>();
    private UnitData target;
    public override void OnOptionInit(ref string des)
    {
        // Cleared first so repeated initialisation does not keep candidates from an earlier call.
        unitDatas.Clear();
        foreach (UnitData unitData in UnitData.GetPlayerUnits())
        {
            if (args.Contains(unitData.id) && UnitData.CheckUpgradeable(unitData))
            {
                unitDatas.Add(unitData);
            }
        }
        target = unitDatas.GetRandom("key_" + GetType().Name);
    }
    public override bool Check()
    {
        // Check tests the candidate list, and Do upgrades the target picked from it.
        if (unitDatas.Count == 0)
        {
            return false;
        }
        return true;
    }
    public override void Do()
    {
        UnitData.UpgradePlayerUnit(target);
        AddNextDesTranslatedRalace(target.GetData().Name.TranslateLean(), RareColor.GetColorByRare(target.GetData().Rare));
    }
}

/// <summary>
/// Like OC_UpgradeRandomUnit, but the candidate is picked with args[0] as the unit type.
/// </summary>
public class OC_UpgradeRandomUnitByType : OptionContent
{
    private UnitData unitData;
    public override void OnOptionInit(ref string des)
    {
        unitData = GetRandomUpgradeableUnitByType(args[0],null, "key_" + GetType().Name);
        if (unitData == null)
        {
            des = des.Replace("[" + order.ToString() + "]", "Unit".TranslateLean());
            return;
        }


        if (ReplayceOrder(ref des, unitData.GetData().Name.TranslateLean(), RareColor.GetColorByRare(unitData.GetData().Rare)))
        {
            SignItemInfo(new ItemUnit(unitData, ItemType.ShipUnit));
            SignItemInfo(new ItemUnit(UnitData.CloneUp(unitData), ItemType.ShipUnit));
        }
    }
    public override bool Check()
    {
        if (unitData == null)
        {
            return false;
        }
        return true;
    }

    public override void Do()
    {
        UnitData.UpgradePlayerUnit(unitData);
        AddNextDesTranslatedRalace(unitData.GetData().Name.TranslateLean(), RareColor.GetColorByRare(unitData.GetData().Rare));
    }
}

/// <summary>
/// Like OC_UpgradeRandomUnit, but the ids stored under this event are passed to the pick and the
/// chosen id is recorded there; with no candidate the option is hidden instead of showing "Unit".
/// </summary>
public class OC_UpgradeRandomUnitNoRepeat : OptionContent
{
    private UnitData unitData;
    public override void OnOptionInit(ref string des)
    {
        List<int> ids = GetDicListValue(option.eventID);
        unitData = GetRandomUpgradeableUnit(ids, "key_" + GetType().Name);

        if (unitData != null)
        {
            SetDicListValue(option.eventID, unitData.id);

            if (ReplayceOrder(ref des, unitData.GetData().Name.TranslateLean(), RareColor.GetColorByRare(unitData.GetData().Rare)))
            {
                SignItemInfo(new ItemUnit(unitData, ItemType.ShipUnit));
                SignItemInfo(new ItemUnit(UnitData.CloneUp(unitData), ItemType.ShipUnit));
            }
        }
        else
        {
            option.isHide = true;
            return;
        }
    }
    public override bool Check()
    {
        if (unitData == null)
        {
            return false;
        }
        return true;
    }
    public override void Do()
    {
        UnitData.UpgradePlayerUnit(unitData);
        AddNextDesTranslatedRalace(unitData.GetData().Name.TranslateLean(), RareColor.GetColorByRare(unitData.GetData().Rare));
    }
}

/// <summary>
/// Upgrades exactly args[0] random units; the option is hidden unless that many candidates come
/// back.
/// </summary>
public class OC_UpgradeRandomUnits : OptionContent
{
    private List<UnitData> unitDatas;
    public override void OnOptionInit(ref string des)
    {
        unitDatas = GetRandomUpgradeableUnits(args[0],null, "key_" + GetType().Name);

        if (unitDatas == null || unitDatas.Count < args[0])
        {
            option.isHide = true;
            return;
        }

        for (int i = 0; i < unitDatas.Count; i++)
        {
            // Each unit fills its own indexed placeholder "[order-i]", for example "[2-0]" and
            // "[2-1]" for order 2 with two units.
            if (Replayce(ref des, "[" + order.ToString() + "-" + i.ToString() + "]", unitDatas[i].GetData().Name.TranslateLean(), RareColor.GetColorByRare(unitDatas[i].GetData().Rare)))
            {
                SignItemInfo(new ItemUnit(unitDatas[i], ItemType.ShipUnit));
                SignItemInfo(new ItemUnit(UnitData.CloneUp(unitDatas[i]), ItemType.ShipUnit));
            }
        }
    }
    public override bool Check()
    {
        if (unitDatas == null)
        {
            return false;
        }
        return true;
    }
    public override void Do()
    {
        // Each upgraded unit adds its own next-description line.
        for (int i = 0; i < unitDatas.Count; i++)
        {
            UnitData.UpgradePlayerUnit(unitDatas[i]);
            AddNextDesTranslatedRalace(unitDatas[i].GetData().Name.TranslateLean(), RareColor.GetColorByRare(unitDatas[i].GetData().Rare));
        }
    }
}

/// <summary>
/// Upgrades up to args[0] random units; fewer are accepted as long as there is at least one.
/// </summary>
public class OC_UpgradeRandomUnitsNotOverNum : OptionContent
{
    private List<UnitData> unitDatas;
    public override void OnOptionInit(ref string des)
    {
        unitDatas = GetRandomUpgradeableUnitsCanLowThanNum(args[0], "key_" + GetType().Name);

        if (unitDatas == null)
        {
            option.isHide = true;
            return;
        }
        // An empty result is hidden the same way as a null one.
        if (unitDatas.Count == 0)
        {
            option.isHide = true;
            return;
        }

        for (int i = 0; i < unitDatas.Count; i++)
        {
            if (Replayce(ref des, "[" + order.ToString() + "-" + i.ToString() + "]", unitDatas[i].GetData().Name.TranslateLean(), RareColor.GetColorByRare(unitDatas[i].GetData().Rare)))
            {
                SignItemInfo(new ItemUnit(unitDatas[i], ItemType.ShipUnit));
                SignItemInfo(new ItemUnit(UnitData.CloneUp(unitDatas[i]), ItemType.ShipUnit));
            }
        }
    }
    public override bool Check()
    {
        if (unitDatas == null)
        {
            return false;
        }
        return true;
    }
    public override void Do()
    {
        // Builds one comma-separated line of coloured names, for example two units give "A, B",
        // and adds it as a single next description.
        string temp = null;
        for (int i = 0; i < unitDatas.Count; i++)
        {
            UnitData.UpgradePlayerUnit(unitDatas[i]);

            if (temp == null)
                temp = RareColor.GetColorFormByRare(unitDatas[i].GetData().Rare, unitDatas[i].GetData().Name.TranslateLean());
            else
                temp = temp + ", " + RareColor.GetColorFormByRare(unitDatas[i].GetData().Rare, unitDatas[i].GetData().Name.TranslateLean());

        }

        if (temp != null)
        {
            AddNextDesTranslatedRalace(temp);
        }
    }
}

/// <summary>
/// Opens ChangeUnitPanel like OC_UpgradeUnit, but passes upgradeLimit + 1 as the last panel
/// argument.
/// </summary>
public class OC_UpgradeTwoUnit : OptionContent
{
    public override bool Check()
    {
        if (UnitData.GetUpgradeableUnitData().Count > 0)
        {
            return true;
        }
        return false;
    }
    public override void Do()
    {
        option.isHangUp = true;
        Singleton<UIManager>.Instance().ShowPanel<ChangeUnitPanel>(FilePath.changeUnitPanel, UI_Layer.Middle, (ChangeUnitPanel panel) =>
        {
            panel.Init(Change, ToEventOver, ToEventCancel, option.des, Define.defineValue.upgradeLimit + 1);
        });
    }
    /// <summary>
    /// Returns an upgraded copy of the selected unit, or null when LvUp fails.
    /// </summary>
    private UnitData Change(UnitData unitData)
    {
        UnitData temp = UnitData.Clone(unitData);
        if (!temp.LvUp())
        {
            return null;
        }
        return temp;
    }
}

/// <summary>
/// Opens ChangeUnitPanel to upgrade a unit the player picks; available while any unit is
/// upgradeable.
/// </summary>
public class OC_UpgradeUnit : OptionContent
{
    public override bool Check()
    {
        if (UnitData.GetUpgradeableUnitData().Count > 0)
        {
            return true;
        }
        return false;
    }
    public override void Do()
    {
        option.isHangUp = true;
        Singleton<UIManager>.Instance().ShowPanel<ChangeUnitPanel>(FilePath.changeUnitPanel, UI_Layer.Middle, (ChangeUnitPanel panel) =>
        {
            panel.Init(Change, ToEventOver, ToEventCancel, option.des, Define.defineValue.upgradeLimit);
        });
    }
    private UnitData Change(UnitData unitData)
    {
        UnitData temp = UnitData.Clone(unitData);
        if (!temp.LvUp())
        {
            return null;
        }
        return temp;
    }
}

/// <summary>
/// Levels up every unit equipped on the current ship and every unit in the inventory, with no
/// availability check of its own.
/// </summary>
public class OC_UpgradeUnitAll : OptionContent
{
    public override void Do()
    {
        foreach (ShipCell shipCell in Singleton<ShipDatasManager>.Instance().currentPlayerShipData.GetEquipedShipCells())
        {
            shipCell.unitData.LvUp();
            // Re-equips the cell's unit after LvUp so the cell works with the levelled data.
            shipCell.EquipShipUnit(shipCell.unitData, true, true);
        }
        foreach (ItemUnit item in Singleton<ItemManager>.Instance().itemUnits)
        {
            item.LvUp(true);
        }
    }
}

/// <summary>
/// Upgrades the player's unit whose id equals args[0], searching the inventory first and then the
/// ship grid.
/// </summary>
public class OC_UpgradeUnitByID : OptionContent
{
    private UnitData unitData;
    private UnitData upgradeUnitData;

    public override void OnOptionInit(ref string des)
    {
        unitData = null;
        upgradeUnitData = null;

        foreach (ItemUnit itemUnit in Singleton<ItemManager>.Instance().itemUnits)
        {
            // Inventory units are tested with CheckLvUpable, while ship grid units below are
            // tested with UnitData.CheckUpgradeable.
            if (itemUnit.unitData.id == args[0] && itemUnit.unitData.CheckLvUpable())
            {
                unitData = itemUnit.unitData;
            }
        }

        Singleton<ShipDatasManager>.Instance().currentPlayerShipData.grid.TraversalGridContent((shipCell) =>
        {
            if (shipCell.unitData != null && shipCell.unitData.id == args[0] && UnitData.CheckUpgradeable(shipCell.unitData))
            {
                // A match on the ship grid overwrites any inventory match, and within each search
                // the last match wins.
                unitData = shipCell.unitData;
            }
        });

        if (unitData == null)
        {
            des = des.Replace("[" + order.ToString() + "]", "Unit".TranslateLean());
            return;
        }

        if (ReplayceOrder(ref des, unitData.GetData().Name.TranslateLean(), RareColor.GetColorByRare(unitData.GetData().Rare)))
        {
            // upgradeUnitData is filled only when the placeholder was replaced and is used just
            // for the preview.
            upgradeUnitData = UnitData.CloneUp(unitData);
            SignItemInfo(new ItemUnit(unitData, ItemType.ShipUnit));
            SignItemInfo(new ItemUnit(upgradeUnitData, ItemType.ShipUnit));
        }
    }
    public override bool Check()
    {
        if (unitData == null)
        {
            return false;
        }
        return true;
    }
    public override void Do()
    {
        // Unlike the random variants, no next-description line is added.
        UnitData.UpgradePlayerUnit(unitData);
    }
}

/// <summary>
/// Upgrades a unit the player picks in ChangeUnitPanel, limited to units whose Rare equals args[0].
/// </summary>
public class OC_UpgradeUnitByRare : OptionContent
{
    public override bool Check()
    {
        foreach (UnitData unitData in UnitData.GetUpgradeableUnitData())
        {
            if (unitData.GetData().Rare == args[0])
            {
                return true;
            }
        }
        return false;
    }
    public override void Do()
    {
        option.isHangUp = true;
        Singleton<UIManager>.Instance().ShowPanel<ChangeUnitPanel>(FilePath.changeUnitPanel, UI_Layer.Middle, (ChangeUnitPanel panel) =>
        {
            panel.Init(Change, ToEventOver, ToEventCancel, option.des, Define.defineValue.upgradeLimit);
        });
    }
    private UnitData Change(UnitData unitData)
    {
        // The panel may offer units of any rarity, so other rarities are rejected here with null.
        if (unitData.GetData().Rare != args[0])
        {
            return null;
        }
        UnitData temp = UnitData.Clone(unitData);
        if (!temp.LvUp())
        {
            return null;
        }
        return temp;
    }
}

/// <summary>
/// Upgrades a unit through ChangeUnitPanel and marks the bounty finished unless the panel was
/// cancelled.
/// </summary>
public class OC_UpgradeUnit_Bounty : OptionContent
{
    private bool cancel;
    public override void Do()
    {
        option.isHangUp = true;
        // Reset on every Do so a cancel from an earlier use does not block SetBountyFinished.
        cancel = false;
        Singleton<UIManager>.Instance().ShowPanel<ChangeUnitPanel>(FilePath.changeUnitPanel, UI_Layer.Middle, (ChangeUnitPanel panel) =>
        {
            panel.Init(Change, ToEventOver, ToEventCancel, option.des, Define.defineValue.upgradeLimit);
        });
    }
    private UnitData Change(UnitData unitData)
    {
        UnitData temp = UnitData.Clone(unitData);
        if (!temp.LvUp())
        {
            return null;
        }
        return temp;
    }
    protected override void ToEventCancel()
    {
        base.ToEventCancel();
        // The flag is set after base.ToEventCancel has run.
        cancel = true;
    }
    protected override void ToEventOver()
    {
        // SetBountyFinished runs before base.ToEventOver, and only when no cancel was recorded.
        if (!cancel)
            SetBountyFinished();
        base.ToEventOver();
    }
}

/// <summary>
/// Trades days for work: the cost key holds the day cost, which Do subtracts from currentDays
/// before raising the cost.
/// </summary>
public class OC_Work : OptionContent {
    string id = "50047";
    string id_back = "|50047";
    string strTrigger = "50047|Trigger";
    string treasure = "50047|TS";

    public override void OnOptionInit(ref string des) {
        base.OnOptionInit(ref des);

        // The cost key is the stored value of talentGlobal[id] followed by "|50047"; without an
        // entry for id there is no cost to show, as in Do.
        if (!Define.defineValue.talentGlobal.ContainsKey(id)) return;
        // Key scheme: the value stored under "50047" followed by "|50047", so a stored value of 3
        // gives the key "3|50047".
        string str = Define.defineValue.talentGlobal[id] + id_back;

        if (!Define.defineValue.talentGlobal.ContainsKey(str))
            Define.defineValue.talentGlobal.Add(str, 1);
        // Puts the current day cost into the description placeholder.
        ReplayceOrder(ref des, Define.defineValue.talentGlobal[str].ToString());
    }
    public override bool Check() {
        if (!Define.defineValue.talentGlobal.ContainsKey(id)) return false;
        string str = Define.defineValue.talentGlobal[id] + id_back;
        if (!Define.defineValue.talentGlobal.ContainsKey(str))
            Define.defineValue.talentGlobal.Add(str, 1);

        // Available only when currentDays is at least the cost; with cost 2, 1 day left is
        // rejected and 2 are accepted.
        if (Singleton<WantedManager>.Instance().wantedProcess.currentDays < Define.defineValue.talentGlobal[str])
            return false;
        else
            return true;
    }
    public override void Do() {
        if (!Define.defineValue.talentGlobal.ContainsKey(id)) return;
        string str = Define.defineValue.talentGlobal[id] + id_back;
        // The trigger key is set to 1 on every use, whether or not it already existed.
        if (!Define.defineValue.talentGlobal.ContainsKey(strTrigger))
            Define.defineValue.talentGlobal.Add(strTrigger, 1);
        else
            Define.defineValue.talentGlobal[strTrigger] = 1;
        // With cost 2 and 5 days, currentDays becomes 3.
        Singleton<WantedManager>.Instance().wantedProcess.currentDays -= Define.defineValue.talentGlobal[str];
        // The cost then rises by one, 2 to 3 in that example, unless the "50047|TS" entry exists
        // with value 1, which keeps it fixed.
        if (!Define.defineValue.talentGlobal.ContainsKey(treasure) || Define.defineValue.talentGlobal[treasure] != 1)
            Define.defineValue.talentGlobal[str] += 1;

        //增加天赋刷新
        Singleton<EventCenter>.Instance().EventTrigger(EventName.talentTrigger + 50047);
    }

}

/// <summary>
/// For pilots with the TA_DayDreamer talent, sells the days still missing for the work cost at
/// args[0] coins per day.
/// </summary>
public class OC_Work_Daydreamer : OptionContent {
    string id = "50047";
    string id_back = "|50047";
    int daysChange;

    public override void OnOptionInit(ref string des) {
        base.OnOptionInit(ref des);

        // Reset first so a value from an earlier initialisation does not survive into Check.
        daysChange = 0;

        bool temp = false;
        foreach (TalentSkill talentSkill in Singleton<ShipDatasManager>.Instance().currentPilotData.talentSkills) {
            if (talentSkill is TA_DayDreamer) {
                temp = true;
                break;
            }
        }
        // Without the daydreamer talent, or without the cost key, daysChange stays 0, which makes
        // Check hide the option.
        if (!temp || !Define.defineValue.talentGlobal.ContainsKey(id))
            return;

        string str = Define.defineValue.talentGlobal[id] + id_back;
        if (!Define.defineValue.talentGlobal.ContainsKey(str))
            Define.defineValue.talentGlobal.Add(str, 1);

        // With cost 4 and 1 day, daysChange becomes 3; when the days already cover the cost,
        // daysChange stays 0 and the option is hidden.
        if (Singleton<WantedManager>.Instance().wantedProcess.currentDays < Define.defineValue.talentGlobal[str])
            daysChange = Define.defineValue.talentGlobal[str] - Singleton<WantedManager>.Instance().wantedProcess.currentDays;
        else
            return;
        // "[0-0]" receives the total price args[0] * daysChange and "[0-1]" the number of days.
        Replayce(ref des, "[0-0]", (args[0]*daysChange).ToString());
        Replayce(ref des, "[0-1]", daysChange.ToString());

    }
    public override bool Check() {
        // Check also sets isHide, so a zero daysChange hides the option as well as rejecting it.
        if (daysChange == 0) {
            option.isHide = true;
            return false;
        }
        // With creditCard set the coin balance is not checked.
        if (Define.defineValue.creditCard) return true;
        // Otherwise starCoin has to cover the full price, for example 3 days at 10 coins need at
        // least 30.
        if (Singleton<WantedManager>.Instance().wantedProcess.starCoin-args[0]*daysChange < 0)
            return false;
        else
            return true;
    }
    public override void Do() {
        // Pays the price, then adds the missing days.
        Singleton<WantedManager>.Instance().wantedProcess.CostCoin(args[0] * daysChange);
        Singleton<WantedManager>.Instance().wantedProcess.AddDays(daysChange);
    }

}
