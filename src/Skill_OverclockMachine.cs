/*
 * After a power finishes loading on this unit, passes it to TriggerByOther on every ship unit
 * holding a Buff_Overclock, or to TriggerByOtherPreview in preview. The range marks units with an
 * IOverclock skill or that buff, while the trigger loop calls only buff holders.
 */
using System;
public class Skill_OverclockMachine : ShipUnitSkill, IPowerLoadedAfter, IRangeEffectUnit
{
	public void OnPowerLoadedAfter(PowerData powerData)
	{
		if (powerData.shipUnitController != shipUnitController)
		{
			return;
		}
		foreach (ShipUnitController shipUnit in GetShipUnits())
		{
			Buff_Overclock buff = shipUnit.GetBuff<Buff_Overclock>();
			if (buff != null)
			{
				buff.TriggerByOther(powerData);
			}
		}
	}

	public void OnPowerLoadedAfterPreview(PowerData powerData)
	{
		if (powerData.shipUnitController != shipUnitController)
		{
			return;
		}
		foreach (ShipUnitController shipUnit in GetShipUnits())
		{
			Buff_Overclock buff = shipUnit.GetBuff<Buff_Overclock>();
			if (buff != null)
			{
				buff.TriggerByOtherPreview(powerData);
			}
		}
	}

	public void OnRangeEffectUnit(Action<ShipUnitController> action)
	{
		foreach (ShipUnitController shipUnit in GetShipUnits())
		{
			if (shipUnit.skill is IOverclock || shipUnit.GetBuff<Buff_Overclock>() != null)
			{
				action(shipUnit);
			}
		}
	}
}
