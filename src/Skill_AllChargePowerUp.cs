/*
 * Gives this unit args[0] added power each time a charge trigger fires for a unit that passes
 * IsSameFlag. The preview path loads the same without skill text. The range effect marks ship
 * units that have a charge skill or a Buff_Charge.
 */
using System;
using UnityEngine;
public class Skill_AllChargePowerUp : ShipUnitSkill, IChargeTriggerListener, IRangeEffectSelfUnit
{
    public void OnChargeTriggerListener(ShipUnitController shipUnitController)
    {
        if (IsSameFlag(shipUnitController))
        {
            this.shipUnitController.LoadPower(new PowerData(PowerDataType.PowerAdded, args[0]));

            SkillTextFlow();
        }

    }

    public void OnChargeTriggerListenerPreview(ShipUnitController shipUnitController)
    {
        if (IsSameFlag(shipUnitController))
        {
            this.shipUnitController.LoadPowerPreview(new PowerData(PowerDataType.PowerAdded, args[0]));

        }
    }

    public void OnRangeEffectSelfUnit(Action<ShipUnitController> action)
    {
        foreach (var VARIABLE in GetShipUnits())
        {
            if (VARIABLE.skill is ICharge||VARIABLE .GetBuff <Buff_Charge >()!=null )
            {
                action(VARIABLE);
            }
        }
    }
}
