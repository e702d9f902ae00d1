/*
 * Gains args[0] added power whenever a unit that passes IsSameFlag goes to sleep. The preview path
 * does the same without text. The range effect marks every ship unit except this one.
 */
using System;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.Events;
public class Skill_SleepPowerUp : ShipUnitSkill, ISleep, IRangeEffectUnit
{
    public void OnRangeEffectUnit(Action<ShipUnitController> action)
    {
        foreach (var VARIABLE in GetShipUnits())
        {
            if (VARIABLE != shipUnitController)
            {
                action(VARIABLE);
            }
        }
    }

    public void OnSleep(ShipUnitController shipUnitController)
    {
        if (IsSameFlag(shipUnitController))
        {
            this.shipUnitController.LoadPower(new PowerData(PowerDataType.PowerAdded, args[0]));
            SkillTextFlowSpecial();
        }
    }

    public void OnSleepPreview(ShipUnitController shipUnitController)
    {
        if (IsSameFlag(shipUnitController))
        {
            this.shipUnitController.LoadPowerPreview(new PowerData(PowerDataType.PowerAdded, args[0]));
           
        }
    }
}
