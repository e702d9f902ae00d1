/*
 * At battle start, places a random cannon unit on a random empty cell of the player ship and marks
 * it with Buff_UnitTest, which range effects then use to find it. At battle end, each UnitData in
 * the static unitsToAdd list is added to the item manager.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Utils;

public class BE_UnitTest : BattleEventSkill, IBattleStartPre, IRangeEffectUnit, IBattleEnd
{
    public static List<UnitData> unitsToAdd = new List<UnitData>();

    public override void Init(Tool.Database.DataBattleEvent dataBattleEvent, ShipData shipData, ShipController shipController)
    {
        base.Init(dataBattleEvent, shipData, shipController);
        // The list is static and shared across instances, so Init clears it to keep entries from a
        // previous battle from being granted again.
        unitsToAdd.Clear();
    }

    public void OnBattleEnd()
    {
        foreach (var unit in unitsToAdd)
        {
            ItemManager.Instance().AddItem(unit);
        }
    }

    public void OnBattleStartPre()
    {
        var ce = GetEmptyShipCells().GetRandom("key_" + GetType().Name);
        if (ce != null)
        {

            UnitData unit = RandomTypes.RandomByShipUnitByRandomType(RandomRareLimit.Null, RandomUnitLimit.Cannon, 0, null, "key_" + GetType().Name);
            // The cast throws if shipController is not a PlayerShipController. The buff is added
            // only when ReplaceUnit returns a unit.
            var addedUnit =  ((PlayerShipController)shipController).ReplaceUnit(unit, ce.coor, true);
            
            if (addedUnit != null)
            {
                addedUnit.AddBuff<Buff_UnitTest>();
            }
        }
    }

    public void OnRangeEffectUnit(Action<ShipUnitController> action)
    {
        foreach (var unit in GetShipUnits())
        {
            if (unit.GetBuff<Buff_UnitTest>() != null)
            {
                action(unit);
            }
        }
    }
}
