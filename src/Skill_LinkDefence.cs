/*
 * Groups every LinkDefence unit on a ship in a static dictionary, so all of them share one defence
 * outcome. After each battle-result refresh, the first unit in the group finds the lowest result
 * among members that are not being removed. It clamps that value to 0 if it is negative and writes
 * it into each member whose result is positive. For example, results 5, 2, 3 all become 2, while
 * 5, 2, -1 become 0, 0, -1.
 */
using System;
using System.Collections.Generic;

public class Skill_LinkDefence : ShipUnitSkill, IBattleClear, IRangeEffectUnit
{
	/// <summary>
	/// Static, so it is shared by every instance across ships; OnBattleClear empties it.
	/// </summary>
	private static Dictionary<ShipController, List<ShipUnitController>> dic = new Dictionary<ShipController, List<ShipUnitController>>();

	public override void OnInitController(ShipUnitController shipUnitController)
	{
		base.OnInitController(shipUnitController);
		if (!dic.ContainsKey(shipController))
		{
			dic.Add(shipController, new List<ShipUnitController>());
		}
		dic[shipController].Add(shipUnitController);
		// SkillTextFlowSpecial is called once for each unit as it registers.
		SkillTextFlowSpecial();
	}

	public override void InitBattleSkill()
	{
		base.InitBattleSkill();
		Singleton<EventCenter>.Instance().AddEventListener(EventName.battleResultRefreshOver, Refresh);
	}

	protected override void RemoveBattleSkill()
	{
		base.RemoveBattleSkill();
		Singleton<EventCenter>.Instance().RemoveEventListener(EventName.battleResultRefreshOver, Refresh);
		if ((bool)shipController && dic.ContainsKey(shipController))
		{
			// Removes only this unit; the ship's list stays in the dictionary even when it becomes
			// empty.
			dic[shipController].Remove(shipUnitController);
		}
	}

	private void Refresh()
	{
		if (!dic.ContainsKey(shipController))
		{
			return;
		}
		// A group of one has nothing to link with.
		if (dic[shipController].Count <= 1)
		{
			return;
		}
		// Only the first registered member does the work, so the group is adjusted once per
		// refresh instead of once per member.
		if (dic[shipController][0] != shipUnitController)
		{
			return;
		}
		BattleResultInfo battleResultInfo = null;
		foreach (ShipUnitController item in dic[shipController])
		{
			// Units in shipUnitControllersRemove are skipped in both passes.
			if (shipController.shipUnitControllersRemove.Contains(item))
			{
				continue;
			}
			BattleResultInfo candidate = GetBattleResultInfo(item);
			if (battleResultInfo == null)
			{
				battleResultInfo = candidate;
			}
			else if (candidate.result < battleResultInfo.result)
			{
				battleResultInfo = candidate;
			}
		}
		if (battleResultInfo == null)
		{
			return;
		}
		int num = battleResultInfo.result;
		if (num < 0)
		{
			num = 0;
		}
		foreach (ShipUnitController item in dic[shipController])
		{
			if (!shipController.shipUnitControllersRemove.Contains(item))
			{
				BattleResultInfo info = GetBattleResultInfo(item);
				// Only positive results are lowered; zero and negative results keep their own
				// values.
				if (info.result > 0)
				{
					info.result = num;
				}
			}
		}
	}

	public void OnBattleClear()
	{
		dic.Clear();
	}

	public void OnRangeEffectUnit(Action<ShipUnitController> action)
	{
		foreach (ShipUnitController shipUnit in GetShipUnits())
		{
			// Highlights every other LinkDefence unit, not this one.
			if (shipUnit.skill is Skill_LinkDefence && shipUnit != shipUnitController)
			{
				action(shipUnit);
			}
		}
	}
}
