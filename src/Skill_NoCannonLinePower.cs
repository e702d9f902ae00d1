/*
 * Before each player turn, if this unit's row has no cannons, every cannon on the ship gains
 * args[0] extra damage. OnRangeEffectErrorUnit reports the cannons on the row and sets rangeError
 * when there are any. OnRangeEffectUnit then reports nothing, so its result depends on the error
 * pass running first.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// 搭载四
/// 当武装区该行没有机枪型船体时，玩家回合开始前，全体机枪获得EX伤害增加
/// </summary>
public class Skill_NoCannonLinePower : ShipUnitSkill, IPlayerTurnPre, IRangeEffectErrorUnit, IRangeEffectUnit
{
    /// <summary>
    /// Set by the error pass. It is true when the row holds at least one cannon and reset to false
    /// at the start of each error pass.
    /// </summary>
    bool rangeError;
    public void OnPlayerTurnPre()
    {
        if (GetShipCannonsByLine(shipUnitController.coor.y).Count == 0)
        {
            foreach (ShipUnitController unit in GetShipCannons())
            {
                unit.LoadPower(new PowerData(PowerDataType.PowerExtra, args[ 0 ]));
            }
            SkillTextFlow();
        }
    }

    public void OnRangeEffectErrorUnit(Action<ShipUnitController> action)
    {
        rangeError = false;
        Vector2Int coor = shipUnitController.coor;
        List<ShipUnitController> list = GetShipCannonsByLine(coor.y);
        foreach (ShipUnitController unit in list)
        {
            action.Invoke(unit);
            rangeError = true;
        }
    }

    public void OnRangeEffectUnit(Action<ShipUnitController> action)
    {
        if (rangeError)
        {
            return ;
        }
        foreach (ShipUnitController unit in GetShipCannons())
        {
            action.Invoke(unit);
        }
    }
}
