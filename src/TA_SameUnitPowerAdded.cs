/*
 * Rewards duplicate units. Before battle start it counts how many units repeat an id already seen,
 * and after battle start every cannon loads PowerAdded power equal to that count. Range effects
 * aimed at own units go to each unit that shares its id with another unit.
 */
using System;
using System.Collections.Generic;

public class TA_SameUnitPowerAdded : TalentSkill, IBattleStartPreBefore, IBattleStartEndAfter, IRangeEffectSelfUnit
{
	private List<int> units = new List<int>();

	private int pair;

	private List<ShipUnitController> targets = new List<ShipUnitController>();

	public void OnBattleStartPreBefore()
	{
		units.Clear();
		pair = 0;
		foreach (ShipUnitController shipUnit in GetShipUnits())
		{
			if (units.Count == 0)
			{
				units.Add(shipUnit.unitData.id);
			}
			else if (units.Contains(shipUnit.unitData.id))
			{
				// Each repeat adds one, e.g. ids A, A, A, B give pair 2.
				pair++;
			}
			else
			{
				units.Add(shipUnit.unitData.id);
			}
		}
	}

	public void OnBattleStartEndAfter()
	{
		if (pair <= 0)
		{
			return;
		}
		foreach (ShipUnitController shipCannon in GetShipCannons())
		{
			shipCannon.LoadPower(new PowerData(PowerDataType.PowerAdded, pair));
		}
		Blink();
	}

	public void OnRangeEffectSelfUnit(Action<ShipUnitController> action)
	{
		targets.Clear();
		foreach (ShipUnitController shipUnit in GetShipUnits())
		{
			foreach (ShipUnitController shipUnit2 in GetShipUnits())
			{
				if (!(shipUnit == shipUnit2) && shipUnit.unitData.id == shipUnit2.unitData.id)
				{
					// Each matching pair is visited from both sides, so the Contains checks keep
					// each unit in targets only once.
					if (!targets.Contains(shipUnit))
					{
						targets.Add(shipUnit);
					}
					if (!targets.Contains(shipUnit2))
					{
						targets.Add(shipUnit2);
					}
				}
			}
		}
		foreach (ShipUnitController target in targets)
		{
			action(target);
		}
	}
}
