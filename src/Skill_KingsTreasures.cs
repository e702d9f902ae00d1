/*
 * Each player turn, removes the units this skill spawned on the previous turn, then spawns a new
 * set in column 2. The set is chosen by the round number mod 4 and, in some rounds, by this unit's
 * level. The spawned controllers are kept in currents so the next turn can remove them. The range
 * effect covers every own unit with one of the ids this skill can spawn.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Utils;

public class Skill_KingsTreasures : ShipUnitSkill, IPlayerTurnInit, IRangeEffectUnit
{
	public List<Vector2Int> coors = new List<Vector2Int>();

	private List<ShipUnitController> currents = new List<ShipUnitController>();

	private EnemyShipController enemy;

	public override void OnInitController(ShipUnitController shipUnitController)
	{
		base.OnInitController(shipUnitController);
		enemy = shipController as EnemyShipController;
	}

	public void OnPlayerTurnInit()
	{
		// Removes last turn's spawned units before spawning new ones, so they never pile up across
		// turns.
		foreach (ShipUnitController current in currents)
		{
			shipController.RemoveUnit(current);
		}
		currents.Clear();
		// The cycle repeats every four rounds: round 5 → case 1, round 6 → case 2, round 7 → case
		// 3, round 8 → case 0.
		switch (Singleton<BattleManager>.Instance().round % 4)
		{
		case 1:
		{
			// One id is drawn from the keyed random source, and every unit placed in this case
			// uses it.
			int num = Utils.UtilsClass.RandomRange(92085, 92087, "key_" + GetType().Name);
			// At level 1, a coin flip chooses rows 1 and 3, or row 2 alone; any other level fills
			// rows 1 to 3.
			if (shipUnitController.unitData.lv == 1)
			{
				if (Utils.UtilsClass.RandomRange(0, 2, "key_" + GetType().Name) == 0)
				{
					currents.Add(enemy.ReplaceUnit(num, 1, new Vector2Int(2, 1)));
					currents.Add(enemy.ReplaceUnit(num, 1, new Vector2Int(2, 3)));
				}
				else
				{
					currents.Add(enemy.ReplaceUnit(num, 1, new Vector2Int(2, 2)));
				}
			}
			else
			{
				currents.Add(enemy.ReplaceUnit(num, 1, new Vector2Int(2, 1)));
				currents.Add(enemy.ReplaceUnit(num, 1, new Vector2Int(2, 2)));
				currents.Add(enemy.ReplaceUnit(num, 1, new Vector2Int(2, 3)));
			}
			break;
		}
		case 2:
			currents.Add(enemy.ReplaceUnit(92085, 1, new Vector2Int(2, 1)));
			currents.Add(enemy.ReplaceUnit(92086, 1, new Vector2Int(2, 3)));
			break;
		// Fills all five rows, 0 to 4, with 92083.
		case 0:
			currents.Add(enemy.ReplaceUnit(92083, 1, new Vector2Int(2, 0)));
			currents.Add(enemy.ReplaceUnit(92083, 1, new Vector2Int(2, 1)));
			currents.Add(enemy.ReplaceUnit(92083, 1, new Vector2Int(2, 2)));
			currents.Add(enemy.ReplaceUnit(92083, 1, new Vector2Int(2, 3)));
			currents.Add(enemy.ReplaceUnit(92083, 1, new Vector2Int(2, 4)));
			break;
		case 3:
			currents.Add(enemy.ReplaceUnit(92085, 1, new Vector2Int(2, 0)));
			currents.Add(enemy.ReplaceUnit(92086, 1, new Vector2Int(2, 4)));
			// Only level 2 adds a third unit in the middle row.
			if (shipUnitController.unitData.lv == 2)
			{
				currents.Add(enemy.ReplaceUnit(92083, 1, new Vector2Int(2, 2)));
			}
			break;
		}
		SkillTextFlowSpecial();
		Yell("CustomYell/903_1", "CustomYell/903_2", "CustomYell/903_3");
	}

	private void AddAttackUnitByCoors(Vector2Int v2)
	{
		currents.Add(enemy.ReplaceUnit(RandomAUnit(91069, 92084), 1, v2));
	}

	private void AddSupportUnitByCoors(Vector2Int v2)
	{
		currents.Add(enemy.ReplaceUnit(RandomAUnit(92083, 92085, 92086, 92087), 1, v2));
	}

	/// <summary>
	/// Picks one id using the same keyed random source as the rest of the class.
	/// </summary>
	private int RandomAUnit(params int[] ids)
	{
		return Utils.UtilsClass.GetRandom(ids.ToList(), "key_" + GetType().Name);
	}

	private List<int> RandomUnits(int num, params int[] ids)
	{
		return Utils.UtilsClass.RandomValues(ids.ToList(), num, "key_" + GetType().Name);
	}

	private List<Vector2Int> RandomOrderCoors(params Vector2Int[] coors)
	{
		List<Vector2Int> list = coors.ToList();
		list.ShuffleList("key_" + GetType().Name);
		return list;
	}

	public void OnRangeEffectUnit(Action<ShipUnitController> action)
	{
		foreach (ShipUnitController shipUnit in GetShipUnits())
		{
			// Ids 91069 and 92083 to 92087 match the unit ids placed through ReplaceUnit in this
			// class.
			if (shipUnit.unitData.id == 91069 || shipUnit.unitData.id == 92083 || shipUnit.unitData.id == 92084 || shipUnit.unitData.id == 92085 || shipUnit.unitData.id == 92086 || shipUnit.unitData.id == 92087)
			{
				action(shipUnit);
			}
		}
	}
}
