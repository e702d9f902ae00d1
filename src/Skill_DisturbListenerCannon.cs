/*
 * Each time a unit that passes IsSameFlag is disturbed, this unit gains added power of args[0].
 * Its reported range is every ship unit with at least one slot.
 */
using System;
using UnityEngine;

public class Skill_DisturbListenerCannon : ShipUnitSkill, IDisturbUnit, IRangeEffectSelfUnit
{
    public void OnDisturbUnit(ShipUnitController target)
    {
        if (!IsSameFlag(target))
            return;
        shipUnitController.LoadPower(new PowerData(PowerDataType.PowerAdded, args[0]));
        SkillTextFlow();
    }

    public void OnDisturbUnitPreview(ShipUnitController target)
    {
        if (!IsSameFlag(target))
            return;
        shipUnitController.LoadPowerPreview(new PowerData(PowerDataType.PowerAdded, args[0]));
    }

    public void OnRangeEffectSelfUnit(Action<ShipUnitController> action)
    {
        foreach (var unit in GetShipUnits())
        {
            if(unit.unitSlots.Count > 0)
                action(unit);
        }
    }
}
