/*
 * When power is loaded into this unit, loads the same amount as extra power into the cannon unit
 * to its left, and does the same in preview.
 */
using UnityEngine;
using DG.Tweening;

public class Skill_LoadAddBackPower : ShipUnitSkill, IPowerLoaded, IRangeEffectUnit
{
	public void OnPowerLoaded(PowerData powerData)
	{
		if (powerData.shipUnitController != shipUnitController)
		{
			return;
		}
		OnRangeEffectUnit(delegate (ShipUnitController unit)
		{
			unit.LoadPower(new PowerData(PowerDataType.PowerExtra, powerData.power));
			// SkillTextFlow is called inside the callback, so it runs once per unit reached and
			// not at all when none is found.
			SkillTextFlow();
		});
	}
	public void OnPowerLoadedPreview(PowerData powerData)
	{
		if (powerData.shipUnitController != shipUnitController)
		{
			return;
		}
		OnRangeEffectUnit(delegate (ShipUnitController unit)
		{
			unit.LoadPowerPreview(new PowerData(PowerDataType.PowerExtra, powerData.power));
		});
	}
	public void OnRangeEffectUnit(System.Action<ShipUnitController> action)
	{
		GetDirUnitsAction(delegate (ShipUnitController unit)
		{
			action(unit);
		}, ShipUnitTag.Cannon, new Vector2Int[] { Vector2Int.left });
	}
}
