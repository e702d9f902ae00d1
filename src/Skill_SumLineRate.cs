/*
 * When the sum trigger runs, replays the power already held by each unit with slots to the left.
 * Each held power is loaded back into that unit as new energy with the same amount and colors. For
 * each unit, the held powers are first gathered into the shared list and only then loaded, so the
 * slots are not being read while energy is added.
 */
using System.Collections.Generic;
using UnityEngine;

public class Skill_SumLineRate : ShipUnitSkill, ISum, IRangeEffectUnit
{
    public void OnRangeEffectUnit(System.Action<ShipUnitController> action)
    {

        GetDirUnitsAction((unit) =>
        {
            if (unit.unitSlots.Count > 0)
            {
                action(unit);
            }
        }, ShipUnitTag.NoLimit, Vector2Int.left);
    }

    /// <summary>
    /// Scratch list reused for every unit and cleared before each gathering, so it only ever holds
    /// one unit's powers.
    /// </summary>
    List<PowerData> powerDatas = new List<PowerData>();

    public void OnSum()
    {

        GetDirUnitsAction((unit) =>
        {
            if(unit.unitSlots.Count > 0)
            {
                powerDatas.Clear();
                foreach (var slot in unit.unitSlots)
                {
                    if (slot.powerData != null)
                    {
                        powerDatas.Add(slot.powerData);
                    }
                    // Besides the main powerData, each slot's emptyDatas entries are counted, and
                    // null entries are skipped.
                    foreach (var power in slot.emptyDatas)
                    {
                        if (power != null)
                        {
                            powerDatas.Add(power);
                        }
                    }
                }
                foreach (PowerData powerData in powerDatas)
                {
                    if (powerData != null)
                    {
                        // Example: a unit whose slots hold powers of 3 and 5 receives two new
                        // loads, of 3 and 5, each with the colors of its original.
                        unit.LoadEnergy(new EnergyData(powerData.power, powerData.GetFromPowerColors()));
                    }
                }
            }
        }, ShipUnitTag.NoLimit, Vector2Int.left);

        SkillTextFlow();
    }

    public void OnSumPreview()
    {


        GetDirUnitsAction((unit) =>
        {
            if (unit.unitSlots.Count > 0)
            {
                powerDatas.Clear();
                foreach (var slot in unit.unitSlots)
                {
                    if (slot.powerData != null)
                    {
                        powerDatas.Add(slot.powerData);
                    }
                    // The preview also gathers each slot's powerDataPreview and emptyDatasPreview
                    // entries alongside the real ones.
                    if (slot.powerDataPreview != null)
                    {
                        powerDatas.Add(slot.powerDataPreview);
                    }
                    foreach (var power in slot.emptyDatas)
                    {
                        if (power != null)
                        {
                            powerDatas.Add(power);
                        }
                    }
                    foreach (var power in slot.emptyDatasPreview)
                    {
                        if (power != null)
                        {
                            powerDatas.Add(power);
                        }
                    }
                }
                foreach (PowerData powerData in powerDatas)
                {
                    if (powerData != null)
                    {
                        unit.LoadEnergyPreview(new EnergyData(powerData.power, powerData.GetFromPowerColors()));
                    }
                }
            }
        }, ShipUnitTag.NoLimit, Vector2Int.left);
    }
}
