/*
 * Answers overclock and triangle triggers from units on this unit's side with extra power on this
 * unit: args[0] for an overclock and args[1] for a triangle trigger. The live handlers show the
 * skill text, and their preview twins load the same amounts through the preview path.
 * OnRangeEffectSelfUnit hands the caller each unit from GetShipUnits that carries an overclock or
 * triangle skill or buff.
 */
using System;
using UnityEngine;

/// <summary>
/// 巢：过载增幅（能量门），次要颜色能量槽增加XX能量
/// </summary>
public class Skill_OverclockShareCannon : ShipUnitSkill, IOverclockListener, ITriangleTriggerListener, IRangeEffectSelfUnit
{
    public void OnOverclockListner(ShipUnitController shipUnitController)
    {
        // Units of the other flag are ignored, so only same-side triggers feed this unit.
        if (!IsSameFlag(shipUnitController))
        {
            return;
        }

        this.shipUnitController.LoadPower(new PowerData(PowerDataType.PowerExtra, args[0]));

        SkillTextFlow();
    }

    public void OnOverclockListnerPreview(ShipUnitController shipUnitController)
    {
        if (!IsSameFlag(shipUnitController))
        {
            return;
        }

        this.shipUnitController.LoadPowerPreview(new PowerData(PowerDataType.PowerExtra, args[0]));
    }

    public void OnRangeEffectSelfUnit(Action<ShipUnitController> action)
    {
        foreach (var unit in GetShipUnits())
        {
            if (unit.skill is ITriangle || unit.skill is IOverclock || unit.GetBuff<Buff_Triangle>() != null || unit.GetBuff<Buff_Overclock>() != null)
            {
                action.Invoke(unit);
            }
        }
    }

    public void OnTriangleTriggerListener(ShipUnitController shipUnitController)
    {
        if (!IsSameFlag(shipUnitController))
        {
            return;
        }

        this.shipUnitController.LoadPower(new PowerData(PowerDataType.PowerExtra, args[1]));

        SkillTextFlow();
    }

    public void OnTriangleTriggerListenerPreview(ShipUnitController shipUnitController)
    {
        if (!IsSameFlag(shipUnitController))
        {
            return;
        }

        this.shipUnitController.LoadPowerPreview(new PowerData(PowerDataType.PowerExtra, args[1]));
    }
}
