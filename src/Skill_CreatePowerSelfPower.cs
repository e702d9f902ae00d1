/*
 * Gives this unit extra power of args[1] whenever a unit that passes IsSameFlag creates energy
 * with power of at least args[0]. Every unit from GetShipUnits is reported as in range.
 */
using System;
using UnityEngine;

public class Skill_CreatePowerSelfPower : ShipUnitSkill, ICreatedPowerByUnit, IRangeEffectSelfUnit
{
    public void OnCreatedPowerByUnit(EnergyData energyData, ShipUnitController shipUnitController)
    {
        if (!IsSameFlag(shipUnitController))
            return;
        if (energyData.power < args[0])
            return;
        // The parameter shadows the field, so this. picks the skill's own unit as the receiver
        // rather than the creating unit.
        this.shipUnitController.LoadPower(new PowerData(PowerDataType.PowerExtra, args[1]));
        SkillTextFlow();
    }

    public void OnCreatedPowerByUnitPreview(EnergyDataPreview energyDataPreview, ShipUnitController shipUnitController)
    {
        if (!IsSameFlag(shipUnitController))
            return;
        if (energyDataPreview.power < args[0])
            return;
        this.shipUnitController.LoadPowerPreview(new PowerData(PowerDataType.PowerExtra, args[1]));
    }

    public void OnRangeEffectSelfUnit(Action<ShipUnitController> action)
    {
        foreach (var unit in GetShipUnits())
        {
            action(unit);
        }
    }
}
