/*
 * When the sum trigger runs, loads blue energy of args[0] into every cannon on the ship, and the
 * range highlight marks the same cannons. The preview loads the same energy as preview.
 */
using System.Collections.Generic;
using UnityEngine;

public class Skill_SumAllCannonLoad : ShipUnitSkill,  ISum, IRangeEffectUnit
{
    public void OnRangeEffectUnit(System.Action<ShipUnitController> action)
    {
        List<ShipUnitController> cannons = GetShipCannons();
        foreach (var cannon in cannons)
        {
            action(cannon);
        }
    }

    public void OnSum()
    {
        List<ShipUnitController> cannons = GetShipCannons();
        foreach (var cannon in cannons)
        {
            // A new EnergyData is built for each cannon, so no energy object is shared between
            // loads.
            cannon.LoadEnergy(new EnergyData(args[0], PowerColor.Blue));
        }
        SkillTextFlow();
    }

    public void OnSumPreview()
    {
        List<ShipUnitController> cannons = GetShipCannons();
        foreach (var cannon in cannons)
        {
            cannon.LoadEnergyPreview(new EnergyData(args[0], PowerColor.Blue));
        }
    }
}
