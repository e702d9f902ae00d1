/*
 * After any load on a same-side cannon in this unit's column, if the source colours include white,
 * that cannon gets extra damage equal to the loaded value. At level 1 the bonus also needs the
 * block to come from a power controller; other levels drop that condition. The preview path runs
 * the same checks and loads through the preview call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// 搭载三
/// 白色能源搭载器
/// 搭载时，同列的机枪获得等同于本次搭载值的EX伤害
/// </summary>
public class Skill_LoadWhiteSamePower : ShipUnitSkill, IRangeEffectUnit,IPowerLoadedAfter
{
    public void OnPowerLoadedAfter(PowerData powerData)
    {
        if (!IsSameFlag(powerData.shipUnitController))
        {
            return;
        }
        if (!powerData.GetFromPowerColors().HasColor( PowerColor.White))
        {
            return;
        }
        if (!IsTargetSameCol(powerData.shipUnitController))
        {
            return;
        }

        if (powerData.shipUnitController.shipUnitTag != ShipUnitTag.Cannon)
        {
            return;
        }
        // At level 1, a block with no powerController behind it gives no bonus. At other levels
        // such blocks still count.
        if (shipUnitController.unitData.lv==1 && powerData.from.powerController == null)
        {
            return;
        }
        // The bonus equals this load's value, so a white value-3 load gives that cannon 3 extra
        // damage.
        powerData.shipUnitController.LoadPower(new PowerData(PowerDataType.PowerExtra, powerData.power));
        SkillTextFlow();
    }

    public void OnPowerLoadedAfterPreview(PowerData powerData)
    {
        if (!IsSameFlag(powerData.shipUnitController))
        {
            return;
        }
        if (!powerData.GetFromPowerColors().HasColor( PowerColor.White))
        {
            return;
        }
        if (!IsTargetSameCol(powerData.shipUnitController))
        {
            return;
        }

        if (powerData.shipUnitController.shipUnitTag != ShipUnitTag.Cannon)
        {
            return;
        }
        if (shipUnitController.unitData.lv==1 && powerData.from.powerController == null)
        {
            return;
        }
        powerData.shipUnitController.LoadPowerPreview(new PowerData(PowerDataType.PowerExtra, powerData.power));

    }

    public void OnRangeEffectUnit(Action<ShipUnitController> action)
    {
        List<ShipUnitController> units = GetShipCannonsByCol(shipUnitController.coor.x);
        foreach (ShipUnitController unit in units)
        {
            // Only Cannon-tagged units from the column lookup are reported, matching the tag check
            // in the load handlers.
            if (unit.shipUnitTag == ShipUnitTag.Cannon)
            {
                action.Invoke(unit);
            }
        }
    }
}
