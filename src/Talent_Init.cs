/*
 * Talent skills that act when the process-init callbacks fire. Eleven implement IProcessInited and
 * either pass their arguments into the current player ship's stats or roll random treasures and
 * units into the ItemManager. TA_Init_TreasureHunter and TA_Init_Upgrade use IProcessInitedAfter
 * instead. Each skill reads its numbers from the inherited args list, so the count and order of
 * arguments decide what it does. TA_Init_MasterShield also holds an event subscription from
 * InitNormalSkill until RemoveNormalSkill, and TA_Init_Upgrade also levels units whenever a ship
 * is shown.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class TA_Init_ExtraHpMax : TalentSkill, IProcessInited
{
    public void OnProcessInited()
    {
        Singleton<ShipDatasManager>.Instance().currentPlayerShipData.SetMaxHP_Normal(args[0]);
    }
}

public class TA_Init_ExtraMove : TalentSkill, IProcessInited
{
    public void OnProcessInited()
    {
        Singleton<ShipDatasManager>.Instance().currentPlayerShipData.SetMaxMove(args[0]);
    }
}

public class TA_Init_ExtraMoveAndTwice : TalentSkill, IProcessInited
{
    public void OnProcessInited()
    {
        // This assigns rather than adds, so holding the talent more than once still leaves
        // moveCount at 2.
        Define.defineValue.moveCount = 2;
        Singleton<ShipDatasManager>.Instance().currentPlayerShipData.SetMaxMove(args[0]);
    }
}

public class TA_Init_MasterShield : TalentSkill, IProcessInited
{
    public override void InitNormalSkill()
    {
        base.InitNormalSkill();
        // The handler stays subscribed while the skill is active; RemoveNormalSkill must drop this
        // same handler, or it keeps firing after the skill is removed.
        Singleton<EventCenter>.Instance().AddEventListener<ShipData, int>(EventName.maxHPLose, OnMaxHPLose);
    }
    public override void RemoveNormalSkill()
    {
        base.RemoveNormalSkill();
        Singleton<EventCenter>.Instance().RemoveEventListener<ShipData, int>(EventName.maxHPLose, OnMaxHPLose);
    }
    public void OnProcessInited()
    {
        // The max HP change here takes the opposite sign of TA_Init_ExtraHpMax; the shield gain
        // comes later, in OnMaxHPLose.
        Singleton<ShipDatasManager>.Instance().currentPlayerShipData.SetMaxHP_Normal(-args[0]);
    }
    void OnMaxHPLose(ShipData shipData, int val)
    {
        if (!IsSameFlag(shipData)) return;
        // Only the flag check uses the event's ship, and the lost amount always goes to the
        // current player ship's shield. For example, losing 3 max HP passes 3 to SetMaxShield.
        Singleton<ShipDatasManager>.Instance().currentPlayerShipData.SetMaxShield(val);
    }
}

public class TA_Init_Point : TalentSkill, IProcessInited
{
    public void OnProcessInited()
    {
        Singleton<ShipDatasManager>.Instance().currentPlayerShipData.AddPowerWeight(args[0]);
    }
}

public class TA_Init_Shield : TalentSkill, IProcessInited
{
    public void OnProcessInited()
    {
        Singleton<ShipDatasManager>.Instance().currentPlayerShipData.SetMaxShield(args[0]);
    }
}

public class TA_Init_Treasure :TalentSkill, IProcessInited
{
    public void OnProcessInited()
    {
        Tool.Database.DataTreasure treasure;
        // Exactly one argument is read as a rarity limit, and zero or two or more arguments fall
        // back to RandomRareLimit.Null. The key is built from the runtime type name, so this class
        // and TA_Init_Treasure2 pass different keys.
        if (args.Count == 1)
        {
            treasure = RandomTypes.RandomByTreasureByRandomType((RandomRareLimit)args[0], null, "key_" + GetType().Name);
        }
        else
        {
            treasure = RandomTypes.RandomByTreasureByRandomType(RandomRareLimit.Null, null, "key_" + GetType().Name);
        }
        // A null roll is dropped, and no treasure is added.
        if (treasure != null)
        {
            Singleton<ItemManager>.Instance().AddTreasure(new ItemTreasure(treasure, ItemType.Treasure));
        }
    }
}

public class TA_Init_Treasure2 : TalentSkill, IProcessInited
{
    public void OnProcessInited()
    {
        // These are two independent rolls with the same key, and a null roll only skips its own
        // treasure, so zero to two treasures get added.
        for (int i = 0; i < 2; i++)
        {
            Tool.Database.DataTreasure treasure;
            if (args.Count == 1)
            {
                treasure = RandomTypes.RandomByTreasureByRandomType((RandomRareLimit)args[0], null, "key_" + GetType().Name);
            }
            else
            {
                treasure = RandomTypes.RandomByTreasureByRandomType(RandomRareLimit.Null, null, "key_" + GetType().Name);
            }
            if (treasure != null)
            {
                Singleton<ItemManager>.Instance().AddTreasure(new ItemTreasure(treasure, ItemType.Treasure));
            }
        }
    }
}

public class TA_Init_TreasureHunter : TalentSkill, IProcessInitedAfter
{
    public void OnProcessInitedAfter()
    {
        // The counter is incremented, so each holder adds one. RefreshDays is called only when the
        // panel exists and the static onVacation flag is set.
        Define.defineValue.showTagTreasureDaysSub++;
        VacationEventPanel vacationEventPanel = Singleton<UIManager>.Instance().GetPanel<VacationEventPanel>(FilePath.vacationEventPanel);
        if (vacationEventPanel != null && VacationEventPanel.onVacation)
        {
            vacationEventPanel.RefreshDays();
        }
    }
}

public class TA_Init_TreasureID :TalentSkill, IProcessInited
{
    public void OnProcessInited()
    {
        // The first argument goes straight to AddTreasure, with no random roll and no null check.
        Singleton<ItemManager>.Instance().AddTreasure(args[0]);
    }
}

public class TA_Init_Tutorial : TalentSkill, IProcessInited
{
    public void OnProcessInited()
    {
        // This needs at least two arguments: the first goes to max HP and the second to max move.
        Singleton<ShipDatasManager>.Instance().currentPlayerShipData.SetMaxHP_Normal(args[0]);
        Singleton<ShipDatasManager>.Instance().currentPlayerShipData.SetMaxMove(args[1]);
    }
}

public class TA_Init_Unit :TalentSkill, IProcessInited
{
    public void OnProcessInited()
    {
        UnitData unitData;
        // Arguments fill the roll from the left. Three give a rarity limit, a unit limit and the
        // third value; two set the third value to 0; one also sets the unit limit to Null. Any
        // other count, four or more included, uses all defaults.
        if (args.Count == 3)
        {
            unitData = RandomTypes.RandomByShipUnitByRandomType((RandomRareLimit)args[0], (RandomUnitLimit)args[1], args[2], null, "key_" + GetType().Name);
        }
        else if (args.Count == 2)
        {
            unitData = RandomTypes.RandomByShipUnitByRandomType((RandomRareLimit)args[0], (RandomUnitLimit)args[1], 0, null, "key_" + GetType().Name);
        }
        else if (args.Count == 1)
        {
            unitData = RandomTypes.RandomByShipUnitByRandomType((RandomRareLimit)args[0], RandomUnitLimit.Null, 0, null, "key_" + GetType().Name);
        }
        else
        {
            unitData = RandomTypes.RandomByShipUnitByRandomType(RandomRareLimit.Null, RandomUnitLimit.Null, 0, null, "key_" + GetType().Name);
        }
        if (unitData != null)
        {
            Singleton<ItemManager>.Instance().AddItem(unitData);
        }
    }
}

public class TA_Init_UnitZero : TalentSkill, IProcessInited
{
    public void OnProcessInited()
    {
        // The roll uses a fixed 0 and CompareTag.Equal as its first two arguments, with no rarity
        // or unit limit; a null result adds nothing.
        UnitData unitData = RandomTypes.RandomByShipUnitByRandomTypeByEquiptLimit(0, CompareTag.Equal, RandomRareLimit.Null, RandomUnitLimit.Null, 0, null, "key_" + GetType().Name);
        if (unitData != null)
        {
            Singleton<ItemManager>.Instance().AddItem(unitData);
        }
    }
}

public class TA_Init_Upgrade :TalentSkill, IProcessInitedAfter
{
    public void OnProcessInitedAfter()
    {
        List<UnitData> cannons = new List<UnitData>();
        List<UnitData> supports = new List<UnitData>();
        // Each upgradable player unit is upgraded once, then filed by data Type in upgrade order:
        // Type 1 goes into cannons and every other type into supports.
        foreach (var unitData in UnitData.GetPlayerUnits())
        {
            if (unitData.CheckLvUpable())
            {
                UnitData.UpgradePlayerUnit(unitData, false);

                if (unitData.GetData().Type == 1)
                {
                    cannons.Add(unitData);
                }
                else
                {
                    supports.Add(unitData);
                }
            }
        }
        // One inventory refresh covers all upgrades, and per-item refreshes follow only for recent
        // entries.
        Singleton<EventCenter>.Instance().EventTrigger(EventName.refreshInventory);
        if (cannons.Count > 0)
        {
            foreach (var itemUnit in Singleton<ItemManager>.Instance().itemCannons)
            {
                // Only the last five units of the list get an itemRefresh. For example, with 7
                // upgraded cannons, indexes 2 to 6 qualify (7 - 5 = 2) and 0 and 1 don't. Items
                // whose unit was not upgraded fail Contains.
                if (cannons.Contains(itemUnit.unitData) && cannons.IndexOf(itemUnit.unitData) >= cannons.Count - 5)
                {
                    Singleton<EventCenter>.Instance().EventTrigger(EventName.itemRefresh, itemUnit);
                }
            }
        }
        if (supports.Count > 0)
        {
            // Supports follow the same last-five rule, walked through itemSupports.
            foreach (var itemUnit in Singleton<ItemManager>.Instance().itemSupports)
            {
                if (supports.Contains(itemUnit.unitData) && supports.IndexOf(itemUnit.unitData) >= supports.Count - 5)
                {
                    Singleton<EventCenter>.Instance().EventTrigger(EventName.itemRefresh, itemUnit);
                }
            }
        }
    }

    public override bool OnShipShow(ShipData shipData)
    {
        bool success = false;
        // The compound |= does not short-circuit, so LvUp runs on every occupied cell even after
        // one succeeds. The result is true if any grid cell levelled.
        shipData.grid.TraversalGridContent((cell) =>
        {
            if (cell.unitData != null)
            {
                success |= cell.unitData.LvUp();
            }
        });
        // Inventory units are levelled too, but their LvUp results never change the returned
        // value.
        shipData.inventoryUnits.ForEach((unitData) =>
        {
            unitData.LvUp();
        });
        return success;
    }
}
