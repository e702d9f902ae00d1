/*
 * At the start of each player turn, replaces one random empty cell of the opposing ship through
 * ReplaceUnit with a fixed unit id. During battle, the range effect covers all of that ship's
 * empty cells.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using Utils;

public class Skill_NormalSet : ShipUnitSkill, IPlayerTurnPre, IRangeEffectCell
{
    public void OnPlayerTurnPre()
    {
        List<ShipCell> shipCells = GetOppositeEmptyCells();
        if (shipCells.Count > 0)
        {
            ShipCell choose = shipCells.GetRandom("key_" + GetType().Name);
            (OppositeShip() as PlayerShipController).ReplaceUnit(11001,1,choose.coor);
            SkillTextFlowSpecial();
        }
    }

    public void OnRangeEffectCell(Action<ShipCell> action)
    {
        if (!Singleton<BattleManager>.Instance().inBattle)
            return;
        foreach (var shipCell in OppositeShip().shipData.GetEmptyShipCells())
        {
            action.Invoke(shipCell);
        }
    }
}
