/*
 * When power is loaded into this unit, it loads two energies with the same amount and source
 * colors into every center unit. The preview hook does the same with preview loads, and the range
 * hook lists the center units that have slots.
 */
using UnityEngine;

public class Skill_CenterLoadDouble : ShipUnitSkill, IPowerLoaded, IRangeEffectUnit
{
    public void OnPowerLoaded(PowerData powerData)
    {
        // Load events also arrive for other units; only loads into this unit count.
        if (powerData.shipUnitController != shipUnitController)
        {
            return;
        }
        foreach (var a_Unit in GetShipCenterUnit())
        {
            // A new EnergyData is built for each of the two loads, so they are separate objects
            // with equal values. For example, a 3-point load gives each center unit two 3-point
            // energies.
            a_Unit.LoadEnergy(new EnergyData(powerData.power, powerData.GetFromPowerColors()));
            a_Unit.LoadEnergy(new EnergyData(powerData.power, powerData.GetFromPowerColors()));
        }
        SkillTextFlow();
    }

    public void OnPowerLoadedPreview(PowerData powerData)
    {
        if (powerData.shipUnitController != shipUnitController)
        {
            return;
        }
        foreach (var a_Unit in GetShipCenterUnit())
        {
            a_Unit.LoadEnergyPreview(new EnergyData(powerData.power, powerData.GetFromPowerColors()));
            a_Unit.LoadEnergyPreview(new EnergyData(powerData.power, powerData.GetFromPowerColors()));
        }
    }

    public void OnRangeEffectUnit(System.Action<ShipUnitController> action)
    {
        foreach (var a_Unit in GetShipCenterUnit())
        {
            if (a_Unit.unitSlots.Count > 0)
            {
                action(a_Unit);
            }
        }
    }
}
