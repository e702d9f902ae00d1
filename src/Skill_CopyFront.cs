/*
 * On click, gathers every PowerData in the slots of the units one step to the right of this unit,
 * including non-null emptyDatas entries. Each one is then loaded into this unit as energy with the
 * same power and colors. The preview variant also counts each slot's preview data, so the copy
 * reflects what a pending move would put there.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Skill_CopyFront : ShipUnitSkill, IRangeEffectUnit, ITimes, IClick
{
    /// <summary>
    /// Scratch list rebuilt on every click; it is cleared first so data from earlier clicks is not
    /// copied again.
    /// </summary>
    List<PowerData> powerDatas = new List<PowerData>();

    //点击
    public void OnClick()
    {
        powerDatas.Clear();
        GetDirUnitsAction(unit =>
        {
            foreach (var unitslot in unit.unitSlots)
            {
                if (unitslot.powerData != null)
                    powerDatas.Add(unitslot.powerData);
                foreach (var item in unitslot.emptyDatas)
                {
                    if (item != null)
                        powerDatas.Add(item);
                }
            }
        }, ShipUnitTag.NoLimit, new Vector2Int[] { Vector2Int.right });
        // Copying starts only after gathering ends, and each item becomes a new EnergyData built
        // from its power and colors.
        foreach (var item in powerDatas)
        {
            if (item != null)
                shipUnitController.LoadEnergy(new EnergyData(item.power, item.GetFromPowerColors()));
        }
        SkillTextFlow();
    }

    public void OnClickPreview()
    {
        powerDatas.Clear();
        GetDirUnitsAction(unit =>
        {
            foreach (var unitslot in unit.unitSlots)
            {
                if (unitslot.powerData != null)
                    powerDatas.Add(unitslot.powerData);
                // Preview data is added on top of committed data, so a slot holding both
                // contributes two entries.
                if (unitslot.powerDataPreview != null)
                    powerDatas.Add(unitslot.powerDataPreview);
                foreach (var item in unitslot.emptyDatas)
                {
                    if (item != null)
                        powerDatas.Add(item);
                }
                foreach (var item in unitslot.emptyDatasPreview)
                {
                    if (item != null)
                        powerDatas.Add(item);
                }
            }
        }, ShipUnitTag.NoLimit, new Vector2Int[] { Vector2Int.right });
        foreach (var item in powerDatas)
        {
            if (item != null)
                shipUnitController.LoadEnergyPreview(new EnergyData(item.power, item.GetFromPowerColors()));
        }
    }

    //范围影响
    public void OnRangeEffectUnit(Action<ShipUnitController> action)
    {
        // The range shown is the same rightward neighbour set that OnClick copies from.
        GetDirUnitsAction(unit =>
        {
            action(unit);
        }, ShipUnitTag.NoLimit, new Vector2Int[] { Vector2Int.right });
    }
}
