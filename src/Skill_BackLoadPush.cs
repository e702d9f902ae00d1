/*
 * While power is loading, adds args[0] to it when the loading unit is a same-side Cannon that
 * IsDir places in the Vector2Int.left direction. The preview does the same without skill text. The
 * range lists the Cannon units that GetDirUnitsAction finds in that direction.
 */
using System;
using UnityEngine;

public class Skill_BackLoadPush : ShipUnitSkill, IPowerLoading,IRangeEffectUnit
{
    public void OnPowerLoading(PowerData powerData)
    {
        if (!IsSameFlag(powerData.shipUnitController))
        {
            return;
        }
        if (!IsDir(powerData.shipUnitController, Vector2Int.left))
        {
            return;
        }

        if(powerData.shipUnitController.shipUnitTag != ShipUnitTag.Cannon)
        {
            return;
        }
        // This changes the power in place before it is loaded: a load of 4 with args[0] = 2
        // arrives as 6.
        powerData.power += args[0];
        SkillTextFlow();
    }

    public void OnPowerLoadingPreview(PowerData powerData)
    {
        if (!IsSameFlag(powerData.shipUnitController))
        {
            return;
        }
        if (!IsDir(powerData.shipUnitController, Vector2Int.left))
        {
            return;
        }

        if (powerData.shipUnitController.shipUnitTag != ShipUnitTag.Cannon)
        {
            return;
        }
        powerData.power += args[0];
    }

    public void OnRangeEffectUnit(Action<ShipUnitController> action)
    {
        GetDirUnitsAction(
                    (unit) =>
                    {
                        action.Invoke(unit);
                    }, ShipUnitTag.Cannon,Vector2Int.left);
    }
}
