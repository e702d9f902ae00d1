/*
 * Boosts same-side cannons to this unit's right. Whenever power is loaded into such a cannon, a
 * further PowerExtra of args[0] is loaded into it. The three checks run in order and any failing
 * one ends the handler, and the preview applies the same checks.
 */
using UnityEngine;

public class Skill_SupprotFrontPowerLoad : ShipUnitSkill, IPowerLoaded, IRangeEffectUnit
{
    public void OnPowerLoaded(PowerData powerData)
    {
        if (!IsSameFlag(powerData.shipUnitController))
        {
            return;
        }

        if (!IsDir(powerData.shipUnitController, Vector2Int.right))
        {
            return;
        }

        if(powerData.shipUnitController.shipUnitTag != ShipUnitTag.Cannon)
        {
            return;
        }
        // Only a load into a same-side cannon on the right reaches this line, and that cannon
        // gains args[0] extra.
        powerData.shipUnitController.LoadPower(new PowerData(PowerDataType.PowerExtra, args[0]));
        SkillTextFlow();
    }

    public void OnPowerLoadedPreview(PowerData powerData)
    {
        if (!IsSameFlag(powerData.shipUnitController))
        {
            return;
        }

        if (!IsDir(powerData.shipUnitController, Vector2Int.right))
        {
            return;
        }

        if (powerData.shipUnitController.shipUnitTag != ShipUnitTag.Cannon)
        {
            return;
        }
        powerData.shipUnitController.LoadPowerPreview(new PowerData(PowerDataType.PowerExtra, args[0]));
    }

    public void OnRangeEffectUnit(System.Action<ShipUnitController> action)
    {
        GetDirUnitsAction((unit) =>
        {
            {
                action(unit);
            }
        }, ShipUnitTag.Cannon, Vector2Int.right);
    }
}
