/*
 * When this unit overclocks, loads energy of power args[0] and colour args[1] into every other
 * unit that has slots and a unitData.id different from this one's. Preview loads preview energy
 * instead.
 */
using System;
public class Skill_OverclockLoadAll : ShipUnitSkill, IOverclock, IRangeEffectUnit
{
	public void OnOverclock(PowerData powerData)
	{
		OnRangeEffectUnit(delegate(ShipUnitController unit)
		{
			unit.LoadEnergy(new EnergyData(args[0], (PowerColor)args[1]));
		});
		SkillTextFlow();
	}

	public void OnOverclockPreview(PowerData powerData)
	{
		OnRangeEffectUnit(delegate(ShipUnitController unit)
		{
			unit.LoadEnergyPreview(new EnergyData(args[0], (PowerColor)args[1]));
		});
	}

	public void OnRangeEffectUnit(Action<ShipUnitController> action)
	{
		foreach (ShipUnitController shipUnit in GetShipUnits())
		{
			if (shipUnit != shipUnitController && shipUnit.unitSlots.Count > 0 && shipUnit.unitData.id != shipUnitController.unitData.id)
			{
				action(shipUnit);
			}
		}
	}
}
