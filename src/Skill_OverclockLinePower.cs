/*
 * When this unit overclocks, loads an extra power of args[0] into each Cannon-tagged unit that
 * GetDirUnitsAction finds toward Vector2Int.left. Preview loads preview power into the same units.
 */
using System;
using UnityEngine;
public class Skill_OverclockLinePower : ShipUnitSkill, IOverclock, IRangeEffectUnit
{
	public void OnOverclock(PowerData powerData)
	{
		OnRangeEffectUnit(delegate(ShipUnitController unit)
		{
			unit.LoadPower(new PowerData(PowerDataType.PowerExtra, args[0]));
		});
		SkillTextFlow();
	}

	public void OnOverclockPreview(PowerData powerData)
	{
		OnRangeEffectUnit(delegate(ShipUnitController unit)
		{
			unit.LoadPowerPreview(new PowerData(PowerDataType.PowerExtra, args[0]));
		});
	}

	public void OnRangeEffectUnit(Action<ShipUnitController> action)
	{
		GetDirUnitsAction(delegate(ShipUnitController unit)
		{
			action(unit);
		}, ShipUnitTag.Cannon, new Vector2Int[] { Vector2Int.left });
	}
}
