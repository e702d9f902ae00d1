/*
 * When this unit is loaded, each cannon on its row gains args[0] extra damage and loses one from
 * its added-damage value. The preview path sends the same two loads through the preview calls.
 * OnRangeEffectUnit reports that same row of cannons.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// 搭载五
/// 搭载时，该行所有机枪获得EX伤害，同时EX伤害增加值减一
/// </summary>
public class Skill_LoadLinePowerButLoseAdded : ShipUnitSkill, IRangeEffectUnit, IPowerLoaded
{
    public void OnPowerLoaded(PowerData powerData)
    {
        if (powerData.shipUnitController!=shipUnitController)
        {
            return ;
        }
        List<ShipUnitController> list = GetShipCannonsByLine(shipUnitController.coor.y);
        foreach (ShipUnitController unit in list)
        {
            // Both loads go to every cannon in the row, in this order. For example, args[0] = 2
            // gives each cannon +2 extra damage and -1 added.
            unit.LoadPower(new PowerData(PowerDataType.PowerExtra, args[0]));
            unit.LoadPower(new PowerData(PowerDataType.PowerAdded, -1));
        }
        SkillTextFlow();
    }

    public void OnPowerLoadedPreview(PowerData powerData)
    {
        if (powerData.shipUnitController!=shipUnitController)
        {
            return ;
        }
        List<ShipUnitController> list = GetShipCannonsByLine(shipUnitController.coor.y);
        foreach (ShipUnitController unit in list)
        {
            unit.LoadPowerPreview(new PowerData(PowerDataType.PowerExtra, args[0]));
            unit.LoadPowerPreview(new PowerData(PowerDataType.PowerAdded, -1));
        }
    }

    public void OnRangeEffectUnit(Action<ShipUnitController> action)
    {
        List<ShipUnitController> list = GetShipCannonsByLine(shipUnitController.coor.y);
        foreach (ShipUnitController unit in list)
        {
            action.Invoke(unit);
        }
    }
}
