/*
 * Gives this unit a flat args[0] extra power whenever a same-flag cannon next to it loads power
 * that came from a blue source. Each check in the live handler is repeated in the preview handler.
 * The range query highlights neighbouring cannons that have slots.
 */
using System;
using UnityEngine;

public class Skill_BlueCrystal : ShipUnitSkill, IPowerLoaded, IRangeEffectSelfUnit
{
    public void OnPowerLoaded(PowerData powerData)
    {
        if (!IsSameFlag(powerData.shipUnitController))
            return;
        if (!IsAound(powerData.shipUnitController))
            return;
        if (powerData.shipUnitController.shipUnitTag != ShipUnitTag.Cannon)
            return;
        if (!powerData.GetFromPowerColors().HasColor(PowerColor.Blue))
            return;

        // The bonus does not depend on the loaded amount: each qualifying load adds args[0] once.
        shipUnitController.LoadPower(new PowerData(PowerDataType.PowerExtra, args[0]));
        SkillTextFlow();
    }

    public void OnPowerLoadedPreview(PowerData powerData)
    {
        if (!IsSameFlag(powerData.shipUnitController))
            return;
        if (!IsAound(powerData.shipUnitController))
            return;
        if (powerData.shipUnitController.shipUnitTag != ShipUnitTag.Cannon)
            return;
        if (!powerData.GetFromPowerColors().HasColor(PowerColor.Blue))
            return;
        
        shipUnitController.LoadPowerPreview(new PowerData(PowerDataType.PowerExtra, args[0]));
    }

    public void OnRangeEffectSelfUnit(System.Action<ShipUnitController> action)
    {
        // Only cannon neighbours are passed to the callback, and any of them without slots is
        // dropped in the lambda.
        GetAroundUnitsAction(
            (unit) =>
            {
                if (unit.unitSlots.Count <= 0)
                    return;
                action(unit);
            },
            ShipUnitTag.Cannon
            );
    }
}
