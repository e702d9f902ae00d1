/*
 * At battle start, copies the first support unit found to this unit's right and replaces itself
 * with that copy, keeping its own level as simulatorLv and its own slot refit types. GetTarget
 * follows chains of these units: when the neighbour is another imitation, that unit is asked for
 * its target instead, and excepts stops the walk from looping.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class Skill_Imitation : ShipUnitSkill, IBattleStartPre, IRangeEffectUnit
{
	public ShipUnitController GetTarget(List<ShipUnitController> excepts)
	{
		ShipUnitController target = null;
		OnRangeEffectUnit(delegate (ShipUnitController candidate)
		{
			if (excepts.Contains(candidate))
			{
				return;
			}
			if (candidate.skill is Skill_Imitation)
			{
				// The candidate is added before recursing, so two imitations facing each other
				// can't recurse forever. The starting unit is seeded into excepts in
				// OnBattleStartPre for the same reason.
				excepts.Add(candidate);
				ShipUnitController target2 = (candidate.skill as Skill_Imitation).GetTarget(excepts);
				if (target2 != null && target == null)
				{
					target = target2;
				}
			}
			else if (target == null)
			{
				target = candidate;
			}
		});
		return target;
	}

	public void OnBattleStartPre()
	{
		List<ShipUnitController> excepts = new List<ShipUnitController> { shipUnitController };
		ShipUnitController target = GetTarget(excepts);
		if (target == null)
		{
			return;
		}
		UnitData unitData = UnitData.Clone(target.unitData);
		unitData.simulatorLv = shipUnitController.unitData.lv;
		unitData.slotRefitTypes = shipUnitController.unitData.slotRefitTypes;
		unitData.SetData();
		SkillTextFlow();
		(shipController as PlayerShipController).ReplaceUnit(unitData, shipUnitController.coor);
		// shipUnitController.skill is read again after ReplaceUnit, and its before-start hook and
		// then its start hook are invoked here in that order.
		if (shipUnitController.skill is IBattleStartPreBefore)
		{
			(shipUnitController.skill as IBattleStartPreBefore).OnBattleStartPreBefore();
		}
		if (shipUnitController.skill is IBattleStartPre)
		{
			(shipUnitController.skill as IBattleStartPre).OnBattleStartPre();
		}
	}
	public void OnRangeEffectUnit(System.Action<ShipUnitController> action)
	{
		GetDirUnitsAction(delegate (ShipUnitController unit)
		{
			action(unit);
		}, ShipUnitTag.Support, new Vector2Int[] { Vector2Int.right });
	}
}
