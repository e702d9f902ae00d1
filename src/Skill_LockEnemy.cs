/*
 * When used, adds one sleep stack to every unit in the enemy ship's row opposite this unit. The
 * preview path adds the stack through the preview buff call. OnRangeEffectUnit reports the same
 * row, but only while a battle is running.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 指令七
/// 对面敌方船只该行的船体增加一层沉睡
/// </summary>
public class Skill_LockEnemy : ShipUnitSkill, IUse, IClick,IRangeEffectUnit
{
    public void OnRangeEffectUnit(Action<ShipUnitController> action)
    {
        if (!Singleton<BattleManager>.Instance().inBattle)
        {
            return;
        }
        List<ShipUnitController> list = OppositeShip().shipData.GetShipUnitsByLine(OppositeShipY());
        foreach (ShipUnitController unit in list)
        {
            action.Invoke(unit);
        }
    }

    public void OnClick()
    {
        List<ShipUnitController> list = OppositeShip().shipData.GetShipUnitsByLine(OppositeShipY());
        foreach (ShipUnitController unit in list)
        {
            // The returned buff's count is raised by one on each use, so repeated uses stack.
            unit.AddBuff<Buff_Sleep>().count.Value += 1;
        }
        SkillTextFlowSpecial();
    }

    public void OnClickPreview()
    {
        List<ShipUnitController> list = OppositeShip().shipData.GetShipUnitsByLine(OppositeShipY());
        foreach (ShipUnitController unit in list)
        {
            unit.AddBuffPreview<Buff_Sleep>().count.Value += 1;
        }
    }
}
