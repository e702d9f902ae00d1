/*
 * Reacts to PowerAdded increases on a unit that passes both IsSameFlag and IsTargetSameLine. In
 * that case this unit itself loads PowerExtra of args[0], and the preview path does the same
 * through LoadPowerPreview. Text flow runs only for the real load.
 */
using UnityEngine;
using System;
using UnityEngine.Events;
using Utils;
using DG.Tweening;

public class Skill_PowerUpByPowerAdded : ShipUnitSkill , IPowerAddedAdd , IRangeEffectSelfUnit
{
    public void OnPowerAddedAdd(PowerData powerData, int add)
    {
        if(!IsSameFlag(powerData.shipUnitController))return;

        if(IsTargetSameLine(powerData.shipUnitController))
        {
            shipUnitController.LoadPower(new PowerData(PowerDataType.PowerExtra,args[0]));

            SkillTextFlow();
        }
    }

    public void OnPowerAddedAddPreview(PowerData powerData, int add)
    {
        if(!IsSameFlag(powerData.shipUnitController))return;

        if(IsTargetSameLine(powerData.shipUnitController))
        {
            shipUnitController.LoadPowerPreview(new PowerData(PowerDataType.PowerExtra,args[0]));
        }
    }

    /// <summary>
    /// Reports the cannons in this unit's row, found by filtering every unit on the row by the
    /// Cannon tag.
    /// </summary>
    public void OnRangeEffectSelfUnit(Action<ShipUnitController> action)
    {
        foreach(var unit in GetShipUnitsByLine(shipUnitController.coor.y))
        {
            if(unit.shipUnitTag == ShipUnitTag.Cannon)
            {
                action(unit);
            }
        }
    }
}
