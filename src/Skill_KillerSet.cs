/*
 * At the start of each player turn, places unit 92060 at this unit's level on one random empty
 * cell of the opposite ship, using a keyed random draw. During battle, the range effect covers
 * every empty opposite cell.
 */
using System;
using System.Collections.Generic;
using Utils;

public class Skill_KillerSet : ShipUnitSkill, IPlayerTurnPre, IRangeEffectCell
{
	public void OnPlayerTurnPre()
	{
		List<ShipCell> oppositeEmptyCells = GetOppositeEmptyCells();
		if (oppositeEmptyCells.Count > 0)
		{
			ShipCell random = oppositeEmptyCells.GetRandom("key_" + GetType().Name);
			(OppositeShip() as PlayerShipController).ReplaceUnit(92060, shipUnitController.unitData.lv, random.coor);
			SkillTextFlowSpecial();
		}
	}

	public void OnRangeEffectCell(Action<ShipCell> action)
	{
		if (!Singleton<BattleManager>.Instance().inBattle)
		{
			return;
		}
		foreach (ShipCell emptyShipCell in OppositeShip().shipData.GetEmptyShipCells())
		{
			action(emptyShipCell);
		}
	}
}
