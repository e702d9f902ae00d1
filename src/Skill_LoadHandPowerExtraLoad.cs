/*
 * When this unit is loaded through a slot, each unit to its right that has at least one slot gets
 * a purple energy block with the same load value. The created blocks are kept in a list. When a
 * load is later tried with one of them, OnTryLoadPower sets its emptySlot flag. The real and
 * preview paths run the same checks, but they read different slot counters and use different load
 * calls.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// 搭载一
/// 搭载时，右方有能源块格子的搭载器获得一个同搭载值的紫色能源块
/// 可以在搭载区搭载 可以在发射炉搭载
/// </summary>
public class Skill_LoadHandPowerExtraLoad : ShipUnitSkill, IPowerLoaded, IRangeEffectUnit, ITryLoadPower
{
    /// <summary>
    /// Holds every block this skill has created, from both real and preview loads. OnTryLoadPower
    /// uses membership in this list to decide which blocks to flag.
    /// </summary>
    List<EnergyData> energyDatas = new List<EnergyData>();

    /// <summary>
    /// Both load paths use this to pick targets: units in the right direction, of any tag, that own
    /// at least one slot.
    /// </summary>
    public void OnRangeEffectUnit(Action<ShipUnitController> action)
    {
        GetDirUnitsAction(unit =>
        {
            if (unit.unitSlots.Count > 0)
            {
                action.Invoke(unit);
            }
        }, ShipUnitTag.NoLimit, Vector2Int.right);
    }

    public void OnPowerLoaded(PowerData powerData)
    {
        if (powerData.shipUnitController != shipUnitController)
        {
            return;
        }
        if (powerData.slot == null)
        {
            return;
        }
        // The bonus is skipped when the slot's empty-data count has grown by three or more since
        // emptyPreCount. For example, emptyPreCount 1 with 4 entries is skipped, but with 2
        // entries it proceeds. Equal counts always proceed.
        if (powerData.slot.emptyPreCount != powerData.slot.emptyDatas.Count)
        {
            if (powerData.slot.emptyPreCount + 3 <= powerData.slot.emptyDatas.Count)
            {
                return;
            }
        }
        OnRangeEffectUnit(unit =>
        {
            // A new block is made for each target, so each one is a separate object that
            // energyDatas can recognise later.
            EnergyData energyData = new EnergyData(powerData.power, PowerColor.Purple);
            energyDatas.Add(energyData);
            unit.LoadEnergy(energyData, null, true);
        });
        SkillTextFlow();
    }

    public void OnPowerLoadedPreview(PowerData powerData)
    {
        if (powerData.shipUnitController != shipUnitController)
        {
            return;
        }
        if (powerData.slot == null)
        {
            return;
        }
        if (powerData.slot.emptyPreCountPreview != powerData.slot.emptyDatasPreview.Count)
        {
            if (powerData.slot.emptyPreCountPreview + 3 <= powerData.slot.emptyDatasPreview.Count)
            {
                return;
            }
        }
        OnRangeEffectUnit(unit =>
        {
            EnergyData energyData = new EnergyData(powerData.power, PowerColor.Purple);
            energyDatas.Add(energyData);
            unit.LoadEnergyPreview(energyData, null);
        });
    }

    public void OnTryLoadPower(EnergyData energyData, ShipUnitController shipUnitController)
    {
        if (energyDatas.Contains(energyData))
        {
            energyData.energyDataLoadInfo.emptySlot = true;
        }
    }

    public void OnTryLoadPowerPreview(EnergyData energyData, ShipUnitController shipUnitController)
    {
        if (energyDatas.Contains(energyData))
        {
            energyData.energyDataLoadInfo.emptySlot = true;
        }
    }
}
