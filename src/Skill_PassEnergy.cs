/*
 * When this unit itself is loaded with power, gives every other unit in its row an EnergyData with
 * the same power amount and source colors. Preview does the same through LoadEnergyPreview.
 * OnRangeEffectUnit walks the same row with the same exclusion, so the range it reports matches
 * the units that receive energy.
 */
using UnityEngine;
using System;
using UnityEngine.Events;
using Utils;

public class Skill_PassEnergy : ShipUnitSkill, IPowerLoaded , IRangeEffectUnit
{
    public void OnPowerLoaded(PowerData powerData)
    {
        if(powerData.shipUnitController != shipUnitController)return;

        foreach (var unit in GetShipUnitsByLine(shipUnitController.coor.y))
        {
            // Skipping itself keeps the energy from going back into the unit that was just
            // powered.
            if(unit != shipUnitController)
            {
                unit.LoadEnergy(new EnergyData(powerData.power,powerData.GetFromPowerColors()));
            }
        }
        
        SkillTextFlow();
    }

    public void OnPowerLoadedPreview(PowerData powerData)
    {
        if(powerData.shipUnitController != shipUnitController)return;

        foreach (var unit in GetShipUnitsByLine(shipUnitController.coor.y))
        {
            if(unit != shipUnitController)
            {
                unit.LoadEnergyPreview(new EnergyData(powerData.power,powerData.GetFromPowerColors()));
            }
        }
    }

    public void OnRangeEffectUnit(Action<ShipUnitController> action)
    {
        foreach (var unit in GetShipUnitsByLine(shipUnitController.coor.y))
        {
            if(unit != shipUnitController)
            {
                action(unit);
            }
        }
    }
}
