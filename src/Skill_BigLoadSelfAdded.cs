/*
 * Gives this unit 1 added power whenever a same-flag cannon loads a single power of at least
 * args[0]. The preview path mirrors the live one without the skill text. The range query
 * highlights all ship cannons.
 */
using System;
using UnityEngine;

public class Skill_BigLoadSelfAdded : ShipUnitSkill, IRangeEffectUnit, IPowerLoaded
{
    public void OnPowerLoaded(PowerData powerData)
    {
        if (!IsSameFlag(powerData.shipUnitController))
            return;
        // Example: with args[0] = 4, a load of 4 triggers and a load of 3 does not. The reward is
        // always 1, however large the load is.
        if (powerData.power < args[0])
            return;
        if (powerData.shipUnitController.shipUnitTag != ShipUnitTag.Cannon)
            return;
        shipUnitController.LoadPower(new PowerData(PowerDataType.PowerAdded, 1));
        SkillTextFlow();
    }

    public void OnPowerLoadedPreview(PowerData powerData)
    {
        if (!IsSameFlag(powerData.shipUnitController))
            return;
        if (powerData.power < args[0])
            return;
        if (powerData.shipUnitController.shipUnitTag != ShipUnitTag.Cannon)
            return;
        shipUnitController.LoadPowerPreview(new PowerData(PowerDataType.PowerAdded, 1));
    }

    public void OnRangeEffectUnit(System.Action<ShipUnitController> action)
    {
        foreach (var target in GetShipCannons())
        {
            action(target);
        }
    }
}
