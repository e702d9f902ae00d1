/*
 * Clicking disturbs each unit from GetAroundUnitsAction that has at least one slot, then gives
 * this unit added power of args[0]. The same slotted neighbours are reported as the range, and
 * preview mirrors the click with preview calls.
 */
using System;
using UnityEngine;

public class Skill_DisturbFrontCannon : ShipUnitSkill, ITimes, IClick, IRangeEffectUnit
{
    public void OnClick()
    {
        GetAroundUnitsAction(unit =>
        {
            // Units with no slots are skipped, both here and when showing the range.
            if (unit.unitSlots.Count > 0)
            {
                SetDisturb(unit);
            }
        }, ShipUnitTag.NoLimit);
        shipUnitController.LoadPower(new PowerData(PowerDataType.PowerAdded, args[0]));
        SkillTextFlow();
    }

    public void OnClickPreview()
    {
        GetAroundUnitsAction(unit =>
        {
            if (unit.unitSlots.Count > 0)
            {
                SetDisturbPreview(unit);
            }
        }, ShipUnitTag.NoLimit);
        shipUnitController.LoadPowerPreview(new PowerData(PowerDataType.PowerAdded, args[0]));
    }

    public void OnRangeEffectUnit(Action<ShipUnitController> action)
    {
        GetAroundUnitsAction(unit =>
        {
            if (unit.unitSlots.Count > 0)
            {
                action(unit);
            }
        }, ShipUnitTag.NoLimit);
    }
}
