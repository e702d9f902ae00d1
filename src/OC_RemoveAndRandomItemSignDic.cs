/*
 * Defines event options that grant a randomly drawn treasure or remove, replace or restore parts
 * of the player's ship: power points, colour weights, units, shield, HP and move. Each class
 * overrides some of OnOptionInit, Check and Do: OnOptionInit draws its item, writes the localized,
 * rarity-coloured name into the description and hides the option when the draw fails. Check
 * returns false when the ship state cannot satisfy the option, and Do applies the change. Do reads
 * the field that OnOptionInit filled, so it depends on init having run first. Options that need
 * the player to pick units set option.isHangUp and open a SelectUnitPanel whose callbacks perform
 * the removal and end or cancel the event.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Tool.Database;
using Lean.Localization;

public class OC_RandomTreasureRare : OptionContent
{
    DataTreasure dataTreasure;
    public override void OnOptionInit(ref string des)
    {
        // The three args are passed through unchanged, so the option's configuration must hold at
        // least three values or this line throws IndexOutOfRangeException.
        dataTreasure = RandomTypes.RandomDataTreasureByRare(args[0], args[1], args[2], null, null, "poll_treasure_elite");

        if (dataTreasure == null)
        {
            // Check repeats the null test, so an option hidden here also fails Check.
            option.isHide = true;
            return;
        }

        // SignItemInfo is attached only when ReplayceOrder reports a replacement, so a description
        // without this option's placeholder gets no item info.
        if (ReplayceOrder(ref des, LeanLocalization.GetTranslationText(dataTreasure.Name), RareColor.GetColorByRare(dataTreasure.Rare)))
        {
            SignItemInfo(new ItemTreasure(dataTreasure, ItemType.Treasure));
        }
    }

    public override bool Check()
    {
        if (dataTreasure == null)
        {
            return false;
        }
        return true;
    }

    public override void Do()
    {
        // A new ItemTreasure is built here rather than reusing the one given to SignItemInfo
        // during init.
        ItemManager.Instance().AddTreasure(new ItemTreasure(dataTreasure, ItemType.Treasure));
        AddNextDesTranslatedRalace(LeanLocalization.GetTranslationText(dataTreasure.Name), RareColor.GetColorByRare(dataTreasure.Rare));
    }
}

/// <summary>
/// Draws a treasure and stores its ID under this option's jump ID; Do only writes the name into the
/// next description and never calls AddTreasure, so the stored ID is the only record of the pick.
/// </summary>
public class OC_RandomTreasureSignDic : OptionContent
{
    DataTreasure dataTreasure;
    public override void OnOptionInit(ref string des)
    {
        // Exactly one arg is read as the rarity limit; zero args, or two or more, fall back to
        // RandomRareLimit.Null.
        if (args.Length == 1)
        {
            // The key is built from the runtime class name, e.g. "key_OC_RandomTreasureSignDic",
            // so each subclass passes its own key.
            dataTreasure = RandomTypes.RandomByTreasureByRandomType((RandomRareLimit)args[0], null, "key_" + this.GetType().Name);
        }
        else
        {
            dataTreasure = RandomTypes.RandomByTreasureByRandomType(RandomRareLimit.Null, null, "key_" + this.GetType().Name);
        }

        if (dataTreasure == null)
        {
            option.isHide = true;
            return;
        }

        SetDicValue(option.jumpID, dataTreasure.ID);

        if (ReplayceOrder(ref des, LeanLocalization.GetTranslationText(dataTreasure.Name), RareColor.GetColorByRare(dataTreasure.Rare)))
        {
            SignItemInfo(new ItemTreasure(dataTreasure, ItemType.Treasure));
        }
    }

    public override void Do()
    {
        AddNextDesTranslatedRalace(LeanLocalization.GetTranslationText(dataTreasure.Name), RareColor.GetColorByRare(dataTreasure.Rare));
    }
}

//当此事件逻辑被重复使用时，比如同一个事件使用两次转盘，非常建议将产出的值保存在EncounterEvent的字典中，保证手动读取存档的一致性
public class OC_RandomTreasureSignDicEventID : OptionContent
{
    DataTreasure dataTreasure;
    public override void OnOptionInit(ref string des)
    {
        // -1 marks an unset entry: the first init rolls and stores the ID under args[0], and any
        // later init reloads the same treasure by that ID instead of rolling again.
        if (GetDicValue(args[0]) == -1)
        {
            // Only one or two args are handled; a second arg is cast to the rarity limit, a single
            // arg uses RandomRareLimit.Null.
            if (args.Length == 2)
            {
                dataTreasure = RandomTypes.RandomByTreasureByRandomType((RandomRareLimit)args[1], null, "key_" + this.GetType().Name);
            }
            else if (args.Length == 1)
            {
                dataTreasure = RandomTypes.RandomByTreasureByRandomType(RandomRareLimit.Null, null, "key_" + this.GetType().Name);
            }

            if (dataTreasure == null)
            {
                option.isHide = true;
                return;
            }

            SetDicValue(args[0], dataTreasure.ID);
        }
        else
        {
            dataTreasure = DataTreasureManager.Instance().GetDataByID(GetDicValue(args[0]));
        }

        // The first null test covers only the roll branch; this one also covers the reload branch,
        // where the lookup by stored ID can return null.
        if (dataTreasure == null)
        {
            option.isHide = true;
            return;
        }

        // Both branches reach this point, so a reloaded treasure gets the same description and
        // item info as a freshly rolled one.
        if (ReplayceOrder(ref des, LeanLocalization.GetTranslationText(dataTreasure.Name), RareColor.GetColorByRare(dataTreasure.Rare)))
        {
            SignItemInfo(new ItemTreasure(dataTreasure, ItemType.Treasure));
        }
    }

    public override void Do()
    {
        AddNextDesTranslatedRalace(LeanLocalization.GetTranslationText(dataTreasure.Name), RareColor.GetColorByRare(dataTreasure.Rare));
    }
}

//当此事件逻辑被重复使用时，比如同一个事件使用两次转盘，非常建议将产出的值保存在EncounterEvent的字典中，保证手动读取存档的一致性
public class OC_RandomTreasureSignDicList : OptionContent
{
    DataTreasure dataTreasure;
    public override void OnOptionInit(ref string des)
    {
        // The stored list is copied, so the draw receives a separate list object and a null from
        // GetDicListValue becomes an empty list.
        List<int> mid = new List<int>();
        List<int> mid1 = GetDicListValue(args[0]);

        if (mid1 != null)
        {
            foreach (var m in mid1)
            {
                mid.Add(m);
            }
        }

        if (args.Length == 2)
        {
            dataTreasure = RandomTypes.RandomByTreasureByRandomType((RandomRareLimit)args[1], mid, "key_" + this.GetType().Name);
        }
        else if (args.Length == 1)
        {
            dataTreasure = RandomTypes.RandomByTreasureByRandomType(RandomRareLimit.Null, mid, "key_" + this.GetType().Name);
        }

        if (dataTreasure == null)
        {
            option.isHide = true;
            return;
        }

        // The new ID is written back under the same key args[0] that the list was read from.
        SetDicListValue(args[0], dataTreasure.ID);

        if (ReplayceOrder(ref des, LeanLocalization.GetTranslationText(dataTreasure.Name), RareColor.GetColorByRare(dataTreasure.Rare)))
        {
            SignItemInfo(new ItemTreasure(dataTreasure, ItemType.Treasure));
        }
    }

    public override void Do()
    {
        AddNextDesTranslatedRalace(LeanLocalization.GetTranslationText(dataTreasure.Name), RareColor.GetColorByRare(dataTreasure.Rare));
        // Unlike the two classes above, this one grants the treasure in Do.
        ItemManager.Instance().AddTreasure(new ItemTreasure(dataTreasure, ItemType.Treasure));
    }
}

public class OC_RandomTreasure_1570 : OptionContent
{
    DataTreasure dataTreasure;
    public override void OnOptionInit(ref string des)
    {
        // The list stored under key 1570 is passed as is, without a copy, and may be null.
        List<int> mid = GetDicListValue(1570);

        dataTreasure = RandomTypes.RandomByTreasureByRandomType(RandomRareLimit.Null, mid, "key_" + this.GetType().Name);

        if (dataTreasure != null)
        {
            SetDicListValue(1570, dataTreasure.ID);
        }
        else
        {
            // When the draw with the stored list returns null, the list is cleared and the draw is
            // repeated with null in its place; the option is hidden only if that second draw also
            // fails.
            ClearDicListValue(1570);
            dataTreasure = RandomTypes.RandomByTreasureByRandomType(RandomRareLimit.Null, null, "key_" + this.GetType().Name);

            if (dataTreasure != null)
            {
                SetDicListValue(1570, dataTreasure.ID);
            }
        }



        if (dataTreasure == null)
        {
            option.isHide = true;
            return;
        }

        if (ReplayceOrder(ref des, LeanLocalization.GetTranslationText(dataTreasure.Name), RareColor.GetColorByRare(dataTreasure.Rare)))
        {
            SignItemInfo(new ItemTreasure(dataTreasure, ItemType.Treasure));
        }
    }

    public override bool Check()
    {
        if (dataTreasure == null)
        {
            return false;
        }
        return true;
    }

    public override void Do()
    {
        // The treasure is granted before its name is written into the next description.
        ItemManager.Instance().AddTreasure(new ItemTreasure(dataTreasure, ItemType.Treasure));
        AddNextDesTranslatedRalace(LeanLocalization.GetTranslationText(dataTreasure.Name), RareColor.GetColorByRare(dataTreasure.Rare));
    }
}

/// <summary>
/// Clears the inventory, or when it is already empty redirects the option to a second jump target.
/// </summary>
public class OC_RemoveAllInventoryItems : OptionContent
{
    public override void Do()
    {
        if (ItemManager.Instance().itemUnits.Count > 0)
        {
            ItemManager.Instance().RemoveAllItems();
        }
        else
        {
            // This branch needs jumpID to hold at least two entries; a non-empty inventory never
            // reads it.
            option.jumpID = jumpID[1];
        }
    }

}

/// <summary>
/// Removes every power point whose value equals args[0], posting one info message per removed
/// point.
/// </summary>
public class OC_RemoveAllPower : OptionContent
{
    public override bool Check()
    {
        if (ShipDatasManager.Instance().currentPlayerShipData.powerWeights.Count == 0)
        {
            return false;
        }

        // Check passes as soon as one point equals args[0]; with no match it fails.
        foreach (var p in ShipDatasManager.Instance().currentPlayerShipData.powerWeights)
        {
            if (p.power == args[0])
            {
                return true;
            }
        }
        return false;
    }

    public override void Do()
    {
        // Matches are collected first so that the loop over powerWeights has finished before
        // RemovePowerWeight can change the list.
        List<PowerWeight> mid = new List<PowerWeight>();

        foreach (var p in ShipDatasManager.Instance().currentPlayerShipData.powerWeights)
        {
            if (p.power == args[0])
            {
                mid.Add(p);
            }
        }

        foreach (var p in mid)
        {
            ShipDatasManager.Instance().currentPlayerShipData.RemovePowerWeight(p);
            // Example: points [2,5,2] with args[0]=2 remove both 2s and post two messages.
            UIManager.Instance().CreateCoreInfo(string.Format(LeanLocalization.GetTranslationText("Core/Info/Point/NormalRemove"), p.power));
        }
    }
}

/// <summary>
/// Removes every colour weight that has any of the colours listed in args.
/// </summary>
public class OC_RemoveColorPower : OptionContent
{
    public override bool Check()
    {
        List<PowerColorWeight> mid = new List<PowerColorWeight>();
        foreach (var p in ShipDatasManager.Instance().currentPlayerShipData.powerColorWeights)
        {
            foreach (var p1 in args)
            {
                // The break stops after the first matching arg, so a weight holding several listed
                // colours is added once.
                if (p.powerColors.HasColor((PowerColor)p1))
                {
                    mid.Add(p);
                    break;
                }
            }
        }

        // Check fails when nothing matches or when every weight matches. Example: three weights
        // with two matches pass, three matches fail, so this option never removes all colour
        // weights.
        if (ShipDatasManager.Instance().currentPlayerShipData.powerColorWeights.Count == mid.Count || mid.Count == 0)
        {
            return false;
        }

        return true;
    }

    public override void Do()
    {
        // Same collection as Check, gathered before any removal so the list is not changed while
        // it is iterated.
        List<PowerColorWeight> mid = new List<PowerColorWeight>();
        foreach (var p in ShipDatasManager.Instance().currentPlayerShipData.powerColorWeights)
        {
            foreach (var p1 in args)
            {
                if (p.powerColors.HasColor((PowerColor)p1))
                {
                    mid.Add(p);
                    break;
                }
            }
        }

        foreach (var p in mid)
        {
            // The message is posted before the weight is removed, the reverse of the order in
            // OC_RemoveAllPower.
            UIManager.Instance().CreateCoreInfo(string.Format(LeanLocalization.GetTranslationText("Core/Info/Color/NormalRemove"), PowerData.GetPowerColorDes(p.powerColors)));
            ShipDatasManager.Instance().currentPlayerShipData.RemovePowerColorWeight(p);
        }
    }
}

public class OC_RemoveLowestPower : OptionContent
{
    public override bool Check()
    {
        // Refused when one point or none is left, so the last point is never removed.
        if (ShipDatasManager.Instance().currentPlayerShipData.powerWeights.Count <= 1)
        {
            return false;
        }

        return true;
    }

    public override void Do()
    {
        // Sorts the ship's own list in place, ascending, so its stored order stays changed.
        // Example: [5,2,7] becomes [2,5,7] and the 2 at index 0 is removed.
        ShipDatasManager.Instance().currentPlayerShipData.powerWeights.Sort((p1, p2) => { return p1.power.CompareTo(p2.power); });
        // Check guarantees at least two points here, so index 0 exists and one point remains after
        // removal.
        string mid = ShipDatasManager.Instance().currentPlayerShipData.powerWeights[0].power.ToString();
        AddNextDesTranslatedRalace(mid);
        UIManager.Instance().CreateCoreInfo(string.Format(LeanLocalization.GetTranslationText("Core/Info/Point/NormalRemove"), mid));
        ShipDatasManager.Instance().currentPlayerShipData.RemovePowerWeightAt(0);
    }
}

/// <summary>
/// Removes the colour weight that sorts first under powerColors.CompareTo; like the point version
/// it refuses when one weight or none is left.
/// </summary>
public class OC_RemoveLowestPowerColor : OptionContent
{
    public override bool Check()
    {
        if (ShipDatasManager.Instance().currentPlayerShipData.powerColorWeights.Count <= 1)
        {
            return false;
        }

        return true;
    }

    public override void Do()
    {
        // The in-place sort persists on the ship data, and index 0 is the weight removed below.
        ShipDatasManager.Instance().currentPlayerShipData.powerColorWeights.Sort((p1, p2) => { return p1.powerColors.CompareTo(p2.powerColors); });
        string mid = PowerData.GetPowerColorDes(ShipDatasManager.Instance().currentPlayerShipData.powerColorWeights[0].powerColors);
        AddNextDesTranslatedRalace(mid);
        UIManager.Instance().CreateCoreInfo(string.Format(LeanLocalization.GetTranslationText("Core/Info/Color/NormalRemove"), mid));
        ShipDatasManager.Instance().currentPlayerShipData.RemovePowerColorWeightAt(0);
    }
}

/// <summary>
/// Keeps only the points equal to args[0] and removes all others.
/// </summary>
public class OC_RemoveOtherPower : OptionContent
{
    public override bool Check()
    {
        // mid stays true when no point equals args[0], and Check then fails, so Do always leaves
        // at least one point.
        bool mid = true;
        foreach (var p in ShipDatasManager.Instance().currentPlayerShipData.powerWeights)
        {
            if (p.power == args[0])
            {
                mid = false;
                break;
            }
        }

        if (mid)
        {
            return false;
        }

        return true;
    }

    public override void Do()
    {
        List<PowerWeight> mid = new List<PowerWeight>();

        foreach (var p in ShipDatasManager.Instance().currentPlayerShipData.powerWeights)
        {
            // Example: [1,3,3,5] with args[0]=3 leaves [3,3]. No info messages are posted for
            // these removals.
            if (p.power != args[0])
            {
                mid.Add(p);
            }
        }

        foreach (var p in mid)
        {
            ShipDatasManager.Instance().currentPlayerShipData.RemovePowerWeight(p);
        }
    }
}

/// <summary>
/// Removes up to args[1] colour weights that match colour args[0] under EqualColor, in list order.
/// </summary>
public class OC_RemovePowerByColor : OptionContent
{
    public override bool Check()
    {
        // The ship must hold strictly more colour weights than args[1]. Example: args[1]=2 needs
        // at least three weights in total.
        if (ShipDatasManager.Instance().currentPlayerShipData.powerColorWeights.Count <= args[1])
        {
            return false;
        }

        foreach (var p in ShipDatasManager.Instance().currentPlayerShipData.powerColorWeights)
        {
            if (p.powerColors.EqualColor((PowerColor)args[0]))
            {
                return true;
            }
        }
        return false;
    }

    public override void Do()
    {
        int mid = 0;
        List<PowerColorWeight> mid1 = new List<PowerColorWeight>();

        foreach (var p in ShipDatasManager.Instance().currentPlayerShipData.powerColorWeights)
        {
            if (p.powerColors.EqualColor((PowerColor)args[0]))
            {
                mid1.Add(p);
                mid++;
                // The count is tested after adding, so at least one match is taken even when
                // args[1] is 0. With fewer matches than args[1] only those are removed, e.g. one
                // match and args[1]=2 removes one.
                if (mid >= args[1])
                {
                    break;
                }

            }
        }

        foreach (var p in mid1)
        {
            AddNextDesTranslatedRalace(PowerData.GetPowerColorDes(p.powerColors));
            ShipDatasManager.Instance().currentPlayerShipData.RemovePowerColorWeight(p);
            UIManager.Instance().CreateCoreInfo(string.Format(LeanLocalization.GetTranslationText("Core/Info/Color/NormalRemove"), PowerData.GetPowerColorDes(p.powerColors)));
        }
    }
}

/// <summary>
/// Removes up to args[1] points equal to args[0], in list order.
/// </summary>
public class OC_RemovePowerByPoint : OptionContent
{
    public override bool Check()
    {
        // Strictly more points than args[1] are required, and at least one must equal args[0].
        if (ShipDatasManager.Instance().currentPlayerShipData.powerWeights.Count <= args[1])
        {
            return false;
        }

        foreach (var p in ShipDatasManager.Instance().currentPlayerShipData.powerWeights)
        {
            if (p.power == args[0])
            {
                return true;
            }
        }
        return false;
    }

    public override void Do()
    {
        int mid = 0;
        List<PowerWeight> mid1 = new List<PowerWeight>();

        foreach (var p in ShipDatasManager.Instance().currentPlayerShipData.powerWeights)
        {
            if (p.power == args[0])
            {
                mid1.Add(p);
                mid++;
                // As with colours, the first match is always taken before the limit is tested, so
                // args[1]=0 still removes one point.
                if (mid >= args[1])
                {
                    break;
                }
            }
        }

        foreach (var p in mid1)
        {
            ShipDatasManager.Instance().currentPlayerShipData.RemovePowerWeight(p);
            AddNextDesTranslatedRalace(p.power.ToString());
            UIManager.Instance().CreateCoreInfo(string.Format(LeanLocalization.GetTranslationText("Core/Info/Point/NormalRemove"), p.power));
        }
    }
}

/// <summary>
/// Picks a random player unit at init and removes it in Do.
/// </summary>
public class OC_RemoveRandomShipUnit : OptionContent
{
    UnitData unitData;
    public override void OnOptionInit(ref string des)
    {
        unitData = GetRandomUnit("key_" + this.GetType().Name);

        if (unitData == null)
        {
            // With no unit, the placeholder "[order]" (e.g. "[1]" for order 1) is filled with the
            // generic localized "Unit" text, and Check then fails.
            des = des.Replace("[" + order + "]", LeanLocalization.GetTranslationText("Unit"));
            return;
        }

        if (ReplayceOrder(ref des, LeanLocalization.GetTranslationText(unitData.GetData().Name), RareColor.GetColorByRare(unitData.GetData().Rare)))
        {
            SignItemInfo(new ItemUnit(unitData, ItemType.ShipUnit));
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
        // Guards against a null unit in case Do is reached without a successful pick.
        if (unitData != null)
        {
            AddNextDesTranslatedRalace(LeanLocalization.GetTranslationText(unitData.GetData().Name), RareColor.GetColorByRare(unitData.GetData().Rare));
            UnitData.RemovePlayerUnit(unitData);
        }
    }
}

public class OC_RemoveRandomShipUnitSignDic : OptionContent
{
    UnitData unitData;
    public override void OnOptionInit(ref string des)
    {
        unitData = GetRandomUnit("key_" + this.GetType().Name);

        if (unitData == null)
        {
            des = des.Replace("[" + order + "]", LeanLocalization.GetTranslationText("Unit"));
            return;
        }

        // Records the picked unit's id in the list keyed by the event group of the first data
        // encounter event, so that event must have at least one entry.
        SetDicListValue(option.encounterEvent.dataEncounterEvents[0].EventGroup, unitData.id);

        if (ReplayceOrder(ref des, LeanLocalization.GetTranslationText(unitData.GetData().Name), RareColor.GetColorByRare(unitData.GetData().Rare)))
        {
            SignItemInfo(new ItemUnit(unitData, ItemType.ShipUnit));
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
        if (unitData != null)
        {
            AddNextDesTranslatedRalace(LeanLocalization.GetTranslationText(unitData.GetData().Name), RareColor.GetColorByRare(unitData.GetData().Rare));
            UnitData.RemovePlayerUnit(unitData);
        }
    }
}

public class OC_RemoveShield : OptionContent
{
    public override void Do()
    {
        // Passes the negated current maximum, e.g. -30 when the maximum is 30.
        ShipDatasManager.Instance().currentPlayerShipData.SetMaxShield(-ShipDatasManager.Instance().currentPlayerShipData.maxShield);
    }
}

public class OC_RemoveShipUnit : OptionContent
{
    /// <summary>
    /// Holds the player units found for the IDs in args; it is filled at init and read by Check and
    /// Do.
    /// </summary>
    List<UnitData> unitDatas;
    public override void OnOptionInit(ref string des)
    {
        unitDatas = GetUnits(args.ToList());
        for (int i = 0; i < args.Length; i++)
        {
            if (unitDatas.Count < i + 1)
            {
                // Slots beyond the units found get a plain localized name from
                // DataShipUnitManager, with no rarity colour and no item info. Placeholders take
                // the form "[order-i]", e.g. "[2-0]" for order 2 and the first arg.
                des = des.Replace("[" + order + "-" + i + "]", LeanLocalization.GetTranslationText(DataShipUnitManager.Instance().GetDataByID(args[0]).Name));
            }
            else
            {
                if (Replayce(ref des, "[" + order + "-" + i + "]", LeanLocalization.GetTranslationText(unitDatas[i].GetData().Name), RareColor.GetColorByRare(unitDatas[i].GetData().Rare)))
                {
                    SignItemInfo(new ItemUnit(unitDatas[i], ItemType.ShipUnit));
                }
            }
        }
    }

    public override bool Check()
    {
        // Check fails unless a unit was found for every arg.
        if (unitDatas.Count < args.Length)
        {
            return false;
        }
        return true;
    }

    public override void Do()
    {
        for (int i = 0; i < unitDatas.Count; i++)
        {
            UnitData.RemovePlayerUnit(unitDatas[i]);
        }
    }
}

/// <summary>
/// Lets the player pick one unit, removes it and chooses the next event by the unit's rarity.
/// </summary>
public class OC_RemoveUnitGetStarCoin : OptionContent
{
    public override bool Check()
    {
        if (GetUnitNum() == 0)
        {
            return false;
        }
        return true;
    }

    public override void Do()
    {
        option.isHangUp = true;
        UIManager.Instance().ShowPanel<SelectUnitPanel>(FilePath.selectUnitPanel, UI_Layer.Middle, (SelectUnitPanel panel) =>
        {
            // The 1 is the number of units to pick; OC_RemoveUnits passes its required count in
            // this same slot.
            panel.Init(null, Remove, ToEventOver, ToEventCancel, option.des, 1, true);
        }, false);
    }

    void Remove(List<UnitData> unitDatas)
    {
        // A null selection skips removal and fires event 1544 directly.
        if (unitDatas[0] == null)
        {
            EncounterEvent.Event(1544);
            return;
        }
        UnitData.RemovePlayerUnit(unitDatas[0]);
        AddNextDesTranslatedRalace(LeanLocalization.GetTranslationText(unitDatas[0].GetData().Name), RareColor.GetColorByRare(unitDatas[0].GetData().Rare));

        // Rarity 0 jumps to 1541, rarity 1 to 1542, and any other rarity to 1543. The jump ID is
        // set before ToEventOver is called.
        if (unitDatas[0].GetData().Rare == 0)
        {
            option.jumpID = 1541;
        }
        else if (unitDatas[0].GetData().Rare == 1)
        {
            option.jumpID = 1542;
        }
        else
        {
            option.jumpID = 1543;
        }

        ToEventOver();
    }
}

/// <summary>
/// Lets the player pick one unit, removes it and grants a treasure chosen by args[0] and the unit's
/// rarity.
/// </summary>
public class OC_RemoveUnitInvest : OptionContent
{
    public override bool Check()
    {
        if (GetUnitNum() == 0)
        {
            return false;
        }
        return true;
    }

    public override void Do()
    {
        option.isHangUp = true;
        UIManager.Instance().ShowPanel<SelectUnitPanel>(FilePath.selectUnitPanel, UI_Layer.Middle, (SelectUnitPanel panel) =>
        {
            panel.Init(null, Remove, ToEventOver, ToEventCancel, option.des, 1, true);
        }, false);
    }

    void Remove(List<UnitData> unitDatas)
    {
        // The null-conditional makes a null selection yield null here without throwing, and that
        // case fires event 1532 without removing anything.
        DataShipUnit dataShipUnit = unitDatas[0]?.GetData();
        if (dataShipUnit == null)
        {
            EncounterEvent.Event(1532);
            return;
        }

        UnitData.RemovePlayerUnit(unitDatas[0]);

        // args[0]=1 splits on rarity 0 versus any other rarity, and args[0]=2 splits on 0, 1 and
        // higher. Any other args[0] grants nothing, but the unit is still removed and event 1531
        // fires.
        if (args[0] == 1)
        {
            if (dataShipUnit.Rare == 0)
            {
                ItemManager.Instance().AddTreasure(new ItemTreasure(4003, ItemType.Treasure));
            }
            else
            {
                ItemManager.Instance().AddTreasure(new ItemTreasure(4004, ItemType.Treasure));
            }
        }
        else if (args[0] == 2)
        {
            if (dataShipUnit.Rare == 0)
            {
                ItemManager.Instance().AddTreasure(new ItemTreasure(4005, ItemType.Treasure));
            }
            else if (dataShipUnit.Rare == 1)
            {
                ItemManager.Instance().AddTreasure(new ItemTreasure(4006, ItemType.Treasure));
            }
            else
            {
                ItemManager.Instance().AddTreasure(new ItemTreasure(4007, ItemType.Treasure));
            }
        }
        // Ends by firing the event directly instead of calling ToEventOver.
        EncounterEvent.Event(1531);
    }
}

public class OC_RemoveUnits : OptionContent
{
    public override bool Check()
    {
        // The player must own at least args[0] units, the same count the panel asks for.
        if (GetUnitNum() < args[0])
        {
            return false;
        }
        return true;
    }

    public override void Do()
    {
        option.isHangUp = true;
        UIManager.Instance().ShowPanel<SelectUnitPanel>(FilePath.selectUnitPanel, UI_Layer.Middle, (SelectUnitPanel panel) =>
        {
            panel.Init(null, SelectOver, ToEventOver, ToEventCancel, option.des, args[0], true);
        }, false);
    }

    void SelectOver(List<UnitData> unitDatas)
    {
        // Every unit the panel returns is removed.
        foreach (var p in unitDatas)
        {
            UnitData.RemovePlayerUnit(p);
        }
    }
}

public class OC_RemoveUnitsByRare : OptionContent
{
    public override bool Check()
    {
        // Counts only units whose rarity is args[0]; at least args[1] of them are required.
        if (GetUnitNumByRare(args[0]) < args[1])
        {
            return false;
        }
        return true;
    }

    public override void Do()
    {
        option.isHangUp = true;
        UIManager.Instance().ShowPanel<SelectUnitPanel>(FilePath.selectUnitPanel, UI_Layer.Middle, (SelectUnitPanel panel) =>
        {
            panel.Init(OnSelect, SelectOver, ToEventOver, ToEventCancel, option.des, args[1], true);
        }, false);
    }

    /// <summary>
    /// Passed as the panel's first callback: it returns the unit when its rarity equals args[0] and
    /// null otherwise.
    /// </summary>
    UnitData OnSelect(UnitData unitData)
    {
        if (unitData.GetData().Rare != args[0])
        {
            return null;
        }
        return unitData;
    }

    void SelectOver(List<UnitData> unitDatas)
    {
        foreach (var p in unitDatas)
        {
            UnitData.RemovePlayerUnit(p);
        }
    }
}

/// <summary>
/// Removes one player-chosen unit and stores its rarity under this option's jump ID; there is no
/// Check, so the option is offered even when the player has no units.
/// </summary>
public class OC_RemoveUnitSignRare : OptionContent
{
    public override void Do()
    {
        option.isHangUp = true;
        UIManager.Instance().ShowPanel<SelectUnitPanel>(FilePath.selectUnitPanel, UI_Layer.Middle, (SelectUnitPanel panel) =>
        {
            panel.Init(null, Remove, ToEventOver, ToEventCancel, option.des, 1, true);
        }, false);
    }

    void Remove(List<UnitData> unitDatas)
    {
        foreach (var p in unitDatas)
        {
            if (p == null)
            {
                // Returns at the first null entry, so units after it are neither removed nor
                // recorded.
                return;
            }
            UnitData.RemovePlayerUnit(p);
            // With more than one unit, each write replaces the last, so the final unit's rarity is
            // the one stored.
            SetDicValue(option.jumpID, p.GetData().Rare);
        }
    }
}

/// <summary>
/// Replaces every point equal to args[0] with a point of value args[1], keeping the point count
/// unchanged.
/// </summary>
public class OC_ReplaceAllPowerTo : OptionContent
{

    public override bool Check()
    {
        if (ShipDatasManager.Instance().currentPlayerShipData.powerWeights.Count == 0)
        {
            return false;
        }

        foreach (var p in ShipDatasManager.Instance().currentPlayerShipData.powerWeights)
        {
            if (p.power == args[0])
            {
                return true;
            }
        }
        return false;
    }

    public override void Do()
    {
        List<PowerWeight> mid = new List<PowerWeight>();

        foreach (var p in ShipDatasManager.Instance().currentPlayerShipData.powerWeights)
        {
            if (p.power == args[0])
            {
                mid.Add(p);
            }
        }

        foreach (var p in mid)
        {
            ShipDatasManager.Instance().currentPlayerShipData.RemovePowerWeight(p);
            // Each removal is paired with one add. Example: [2,2,4] with args (2,6) ends with one
            // 4 and two 6s, posting two messages per replacement.
            ShipDatasManager.Instance().currentPlayerShipData.AddPowerWeight(args[1]);
            UIManager.Instance().CreateCoreInfo(string.Format(LeanLocalization.GetTranslationText("Core/Info/Point/NormalAdd"), args[1]));
            UIManager.Instance().CreateCoreInfo(string.Format(LeanLocalization.GetTranslationText("Core/Info/Point/NormalRemove"), args[0]));
        }
    }
}

public class OC_RerollEnemy : OptionContent
{
    public override bool Check()
    {
        // Check needs an open WantedPanel and a current wanted battle whose battleOver is Normal.
        if (UIManager.Instance().GetPanel<WantedPanel>(FilePath.wantedPanel) == null)
        {
            return false;
        }

        if (WantedManager.Instance().wantedProcess.currentWanted.battleOver == BattleOver.Normal)
        {
            return true;
        }

        return false;
    }

    public override void Do()
    {
        WantedManager.Instance().RerollWanted();
    }
}

public class OC_ResetHP : OptionContent
{
    public override void Do()
    {
        // Passes the gap between maximum and current HP, e.g. 40 at 60 of 100.
        ShipDatasManager.Instance().currentPlayerShipData.SetHP_Normal(ShipDatasManager.Instance().currentPlayerShipData.maxHP - ShipDatasManager.Instance().currentPlayerShipData.currentHP);
    }
}

public class OC_ResetMove : OptionContent
{
    public override void Do()
    {
        // The gap is passed only when positive, so nothing happens at or above the maximum.
        // Example: max 5, current 3 passes 2.
        int mid = ShipDatasManager.Instance().currentPlayerShipData.maxMove - ShipDatasManager.Instance().currentPlayerShipData.currentMove;
        if (mid > 0)
        {
            ShipDatasManager.Instance().currentPlayerShipData.SetMove_Normal(mid);
        }
    }
}

public class OC_RestoreMover : OptionContent
{
    public override void Do()
    {
        // Passes the full maximum rather than the gap used by OC_ResetMove.
        ShipDatasManager.Instance().currentPlayerShipData.SetMove_Normal(ShipDatasManager.Instance().currentPlayerShipData.maxMove);
    }
}

public class OC_SaveUnit : OptionContent
{
    /// <summary>
    /// Read once at init from the save data's unit slot and not refreshed until the next init.
    /// </summary>
    UnitData target;
    public override void OnOptionInit(ref string des)
    {
        base.OnOptionInit(ref des);
        target = SaveManager.Instance().GetCurrentSaveShipData().unitDataForBountyEventSaveAndLoad;
    }

    /// <summary>
    /// Only one unit can be held in the slot, so Check fails while it is occupied.
    /// </summary>
    public override bool Check()
    {
        if (target != null)
        {
            return false;
        }
        return true;
    }

    public override void Do()
    {
        option.isHangUp = true;
        UIManager.Instance().ShowPanel<SelectUnitPanel>(FilePath.selectUnitPanel, UI_Layer.Middle, (SelectUnitPanel panel) =>
        {
            panel.Init(null, Save, ToEventOver, ToEventCancel, option.des, 1, true);
        }, false);
    }

    void Save(List<UnitData> unitDatas)
    {
        // The unit is removed from the player before being placed in the save slot, so it is held
        // in the slot rather than among the player's units.
        UnitData.RemovePlayerUnit(unitDatas[0]);
        SaveManager.Instance().GetCurrentSaveShipData().unitDataForBountyEventSaveAndLoad = unitDatas[0];
        AddNextDesTranslatedRalace(LeanLocalization.GetTranslationText(unitDatas[0].GetData().Name), RareColor.GetColorByRare(unitDatas[0].GetData().Rare));
    }
}
