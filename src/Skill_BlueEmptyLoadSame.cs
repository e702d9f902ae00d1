/*
 * When this unit loads a blue power, fills each of its empty slots with a copy of that power and
 * its colors. Try loads copies as live energy, and TryPreview loads them as preview energy. Each
 * of them recurses while loading makes the slot count grow. Copies made here are remembered in
 * selfLoad, so when they arrive back as powerData.from they do not start another round.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Skill_BlueEmptyLoadSame : ShipUnitSkill, IPowerLoaded
{
    /// <summary>
    /// Holds the EnergyData copies made in the current round. A load whose source is in this list
    /// is one of this skill's own copies and is ignored.
    /// </summary>
    List<EnergyData> selfLoad = new List<EnergyData>();
    public void OnPowerLoaded(PowerData powerData)
    {
        if (powerData.shipUnitController != shipUnitController)
            return;
        if (!powerData.GetFromPowerColors().HasColor(PowerColor.Blue))
            return;
        if (selfLoad.Contains(powerData.from))
            return;
        // Cleared only on a fresh trigger, so the list holds just the copies from this round.
        selfLoad.Clear();
        Try(powerData);
        SkillTextFlow();
    }

    /// <summary>
    /// Scratch list shared by Try and TryPreview. Each call clears it before filling it, so a
    /// recursive call does not reuse the entries of the call that made it.
    /// </summary>
    List<ShipUnitSlot> temp = new List<ShipUnitSlot>();
    /// <summary>
    /// Empty slots are collected first and loaded second, so loading does not change the list being
    /// iterated.
    /// </summary>
    void Try(PowerData powerData)
    {
        var count = shipUnitController.unitSlots.Count;
        temp.Clear();
        foreach (var unitSlot in shipUnitController.unitSlots)
        {
            if (unitSlot.powerData == null)
            {
                temp.Add(unitSlot);
            }
        }
        foreach (var unitSlot in temp)
        {
            // Rechecked because an earlier load in this loop may already have filled this slot.
            if (unitSlot.powerData == null)
            {
                var energyData = new EnergyData(powerData.power, powerData.GetFromPowerColors());
                selfLoad.Add(energyData);
                shipUnitController.LoadEnergy(energyData);
            }
        }
        // Example: 3 slots with 2 empty gives 2 copies. If loading raised the slot count to 4, Try
        // runs again for the new empty slot, and it stops once the count no longer grows.
        if (shipUnitController.unitSlots.Count > count)
        {
            Try(powerData);
        }
    }

    /// <summary>
    /// Same as Try, but a slot with preview data also counts as occupied, so the preview does not
    /// put two copies in one slot.
    /// </summary>
    void TryPreview(PowerData powerData)
    {
        var count = shipUnitController.unitSlots.Count;
        temp.Clear();
        foreach (var unitSlot in shipUnitController.unitSlots)
        {
            if (unitSlot.powerData == null && unitSlot.powerDataPreview == null)
            {
                temp.Add(unitSlot);
            }
        }
        foreach (var unitSlot in temp)
        {
            if (unitSlot.powerData == null && unitSlot.powerDataPreview == null)
            {
                var energyData = new EnergyData(powerData.power, powerData.GetFromPowerColors());
                selfLoad.Add(energyData);
                shipUnitController.LoadEnergyPreview(energyData);
            }
        }
        if (shipUnitController.unitSlots.Count > count)
        {
            TryPreview(powerData);
        }
    }

    public void OnPowerLoadedPreview(PowerData powerData)
    {
        if (powerData.shipUnitController != shipUnitController)
            return;
        if (!powerData.GetFromPowerColors().HasColor(PowerColor.Blue))
            return;
        if (selfLoad.Contains(powerData.from))
            return;
        selfLoad.Clear();
        TryPreview(powerData);
    }
}
