/*
 * When a cannon accepted by IsSameFlag and IsAound receives power whose source colors include
 * purple, that cannon gets an extra PowerExtra load of args[0]. The preview path mirrors this with
 * LoadPowerPreview and skips the text flow. OnRangeEffectUnit reports the cannons that
 * GetAroundUnitsAction yields.
 */
using UnityEngine;
using System;
using UnityEngine.Events;
using Utils;

public class Skill_PurpleAroundPower : ShipUnitSkill , IPowerLoaded , IRangeEffectUnit
{
    public void OnPowerLoaded(PowerData powerData)
    {
        if(!IsSameFlag(powerData.shipUnitController))return;

        // Power with no purple among its source colors is ignored; for example, a load whose only
        // color is red grants nothing.
        if(!powerData.GetFromPowerColors().HasColor(PowerColor.Purple))return;

        if(!IsAound(powerData.shipUnitController))return;

        if(powerData.shipUnitController != null && powerData.shipUnitController.shipUnitTag == ShipUnitTag.Cannon)
        {
            powerData.shipUnitController.LoadPower(new PowerData(PowerDataType.PowerExtra,args[0]));

            SkillTextFlow();
        }
    }

    public void OnPowerLoadedPreview(PowerData powerData)
    {
        if(!IsSameFlag(powerData.shipUnitController))return;
        
        if(!powerData.GetFromPowerColors().HasColor(PowerColor.Purple))return;

        if(!IsAound(powerData.shipUnitController))return;

        if(powerData.shipUnitController != null && powerData.shipUnitController.shipUnitTag == ShipUnitTag.Cannon)
        {
            powerData.shipUnitController.LoadPowerPreview(new PowerData(PowerDataType.PowerExtra,args[0]));
        }
    }

    public void OnRangeEffectUnit(Action<ShipUnitController> action)
    {
        GetAroundUnitsAction(unit=>
        {
            action(unit);
        },ShipUnitTag.Cannon);
    }
}
