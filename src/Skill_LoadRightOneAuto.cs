/*
 * At the start of each player turn, each unit to the right that has slots receives args[0] blocks
 * of load value 1 in the colour given by args[1].
 */
using System;
using UnityEngine;

/// <summary>
/// 搭载四
/// 玩家回合开始时，右方有能源块格子的搭载器获得1个EX指定
/// </summary>
public class Skill_LoadRightOneAuto : ShipUnitSkill, IPlayerTurn, IRangeEffectUnit
{
    public void OnPlayerTurn()
    {
        OnRangeEffectUnit(unit =>
        {
            // Each pass loads a separate value-1 block, so args[0] = 2 gives each target two
            // blocks.
            for (int i = 0; i < args[0]; i++)
            {
                LoadEnery(unit, 1, (PowerColor)args[1]);
            }
        });
    }

    public void OnRangeEffectUnit(Action<ShipUnitController> action)
    {
        GetDirUnitsAction(unit =>
        {
            if (unit.unitSlots.Count > 0)
            {
                action.Invoke(unit);
            }
        }, ShipUnitTag.NoLimit, Vector2Int.right);
    }
}
