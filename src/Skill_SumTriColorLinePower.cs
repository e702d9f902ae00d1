/*
 * Adds extra power to the cannons in this unit's row whenever a same-side unit fires a sum or
 * tri-color trigger. Both kinds of listener lead into Trigger or TriggerPreview. These ignore
 * triggers from the other side, then load PowerExtra of args[0] into each cannon that shares this
 * unit's y coordinate. The self highlight marks the units that can set the skill off, and the
 * range highlight marks the cannons it feeds.
 */
using System.Collections.Generic;
using UnityEngine;

public class Skill_SumTriColorLinePower : ShipUnitSkill, IRangeEffectUnit, IRangeEffectSelfUnit, ISumTriggerListener, ITriColorTriggerListener
{
    public void OnRangeEffectSelfUnit(System.Action<ShipUnitController> action)
    {
        List<ShipUnitController> shipUnitControllers = GetShipUnits();
        foreach (var unit in shipUnitControllers)
        {
            if(unit.skill is ISum || unit.skill is ITriColor)
            {
                action(unit);
            }
        }
    }

    public void OnRangeEffectUnit(System.Action<ShipUnitController> action)
    {
        List<ShipUnitController> shipUnitControllers = GetShipCannonsByLine(shipUnitController.coor.y);
        foreach (var unit in shipUnitControllers)
        {
            action(unit);
        }
    }
    /// <summary>
    /// target is the unit that fired the trigger. Only its side is checked, so a trigger anywhere
    /// on the same side counts.
    /// </summary>
    void Trigger(ShipUnitController target)
    {
        if (!IsSameFlag(target))
        {
            return;
        }

        List<ShipUnitController> shipUnitControllers = GetShipCannonsByLine(shipUnitController.coor.y);
        foreach (var unit in shipUnitControllers)
        {
            unit.LoadPower(new PowerData(PowerDataType.PowerExtra, args[0]));
        }
        SkillTextFlow();
    }

    void TriggerPreview(ShipUnitController target)
    {
        if (!IsSameFlag(target))
        {
            return;
        }

        List<ShipUnitController> shipUnitControllers = GetShipCannonsByLine(shipUnitController.coor.y);
        foreach (var unit in shipUnitControllers)
        {
            unit.LoadPowerPreview(new PowerData(PowerDataType.PowerExtra, args[0]));
        }
    }

    /// <summary>
    /// The parameter shadows the inherited field, so the unit passed on is the triggering unit, not
    /// this skill's own unit.
    /// </summary>
    public void OnSumTriggerListener(ShipUnitController shipUnitController, object source)
    {
        Trigger(shipUnitController);
    }

    public void OnSumTriggerListenerPreview(ShipUnitController shipUnitController, object source)
    {
        TriggerPreview(shipUnitController);
    }

    public void OnTriColorTriggerListener(ShipUnitController shipUnitController)
    {
        Trigger(shipUnitController);
    }

    public void OnTriColorTriggerListenerPreview(ShipUnitController shipUnitController)
    {
        TriggerPreview(shipUnitController);
    }
}
