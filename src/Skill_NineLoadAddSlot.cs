/*
 * When a same-side cannon is being loaded with a block of value 9, or with a block recorded during
 * its load attempt, adds args[0] slots to that cannon for the battle unless it has exactly 6
 * slots. The try-load hooks record value-9 blocks headed for cannons, so the loading check can
 * match them by powerData.from. Real and preview loads keep separate lists. OnRangeEffectUnit
 * reports every cannon on the ship.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 搭载九
/// 搭载值增加为9的能源块能够搭载在机枪上，而且增加2格机枪的搭载区
/// </summary>
public class Skill_NineLoadAddSlot: ShipUnitSkill, IRangeEffectUnit, IPowerLoading,ITryLoadPower
{
    /// <summary>
    /// Value-9 blocks that OnTryLoadPower recorded for same-side cannons.
    /// </summary>
    List<EnergyData> energyDatas = new List<EnergyData>();
    List<EnergyData> energyDatasPreview = new List<EnergyData>();
    public void OnPowerLoading(PowerData powerData)
    {
        if (!IsSameFlag(powerData.shipUnitController))
        {
            return ;
        }
        // Passes when the load value is 9 or its source block was recorded. For example, a value-7
        // load passes only if its source block is in the list.
        if (powerData.power!=9 && !energyDatas.Contains(powerData.from))
        {
            return ;
        }
        if (powerData.shipUnitController.shipUnitTag!=ShipUnitTag.Cannon)
        {
            return ;
        }
        // A cannon with exactly 6 slots is skipped. Any other slot count gets args[0] more.
        if (powerData.shipUnitController.unitSlots.Count==6)
        {
            return ;
        }
        powerData.shipUnitController.AddSlotInBattle(args[0]);
        SkillTextFlow();
    }

    public void OnPowerLoadingPreview(PowerData powerData)
    {
        if (!IsSameFlag(powerData.shipUnitController))
        {
            return;
        }
        if (powerData.power != 9 && !energyDatasPreview.Contains(powerData.from))
        {
            return;
        }
        if (powerData.shipUnitController.shipUnitTag != ShipUnitTag.Cannon)
        {
            return;
        }
        if (powerData.shipUnitController.unitSlots.Count == 6)
        {
            return;
        }
        powerData.shipUnitController.AddSlotInBattlePreview(args[0]);
    }

    public void OnRangeEffectUnit(Action<ShipUnitController> action)
    {
        foreach (ShipUnitController unit in GetShipCannons())
        {
            action.Invoke(unit);
        }
    }

    public void OnTryLoadPower(EnergyData energyData, ShipUnitController shipUnitController)
    {
        if (!IsSameFlag(shipUnitController))
        {
            return ;
        }
        if (energyData.power==9 && shipUnitController.shipUnitTag==ShipUnitTag.Cannon)
        {
            energyDatas.Add(energyData);
        }
    }

    public void OnTryLoadPowerPreview(EnergyData energyData, ShipUnitController shipUnitController)
    {
        if (!IsSameFlag(shipUnitController))
        {
            return ;
        }
        if (energyData.power==9 && shipUnitController.shipUnitTag==ShipUnitTag.Cannon)
        {
            energyDatasPreview.Add(energyData);
        }
    }
}
