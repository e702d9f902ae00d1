/*
 * After power finishes loading into this unit, loads args[0] energy of the color args[1] into
 * every surrounding unit that has slots. There is a matching preview path.
 */
using UnityEngine;
using DG.Tweening;

public class Skill_LinkPassPower : ShipUnitSkill, IPowerLoadedAfter, IRangeEffectUnit
{
	public void OnPowerLoadedAfter(PowerData powerData)
	{
		if (powerData.shipUnitController != shipUnitController)
		{
			return;
		}
		OnRangeEffectUnit(delegate (ShipUnitController unit)
		{
			LoadEnery(unit, args[0], (PowerColor)args[1]);
		});
		SkillTextFlow();
	}
	public void OnPowerLoadedAfterPreview(PowerData powerData)
	{
		if (powerData.shipUnitController != shipUnitController)
		{
			return;
		}
		OnRangeEffectUnit(delegate (ShipUnitController unit)
		{
			LoadEneryPreview(unit, args[0], (PowerColor)args[1]);
		});
	}
	public void OnRangeEffectUnit(System.Action<ShipUnitController> action)
	{
		GetAroundUnitsAction(delegate (ShipUnitController unit)
		{
			// Units without slots are skipped by both the effect and its range.
			if (unit.unitSlots.Count > 0)
			{
				action(unit);
			}
		});
	}
}
