/*
 * Loads one added power into this unit each time a unit on the same side reports a use; the range
 * marks units with a use skill or a Buff_Use.
 */
using System;
public class Skill_OtherUseAdded : ShipUnitSkill, IUseListener, IRangeEffectSelfUnit
{
	public void OnRangeEffectSelfUnit(Action<ShipUnitController> action)
	{
		foreach (ShipUnitController shipUnit in GetShipUnits())
		{
			if (shipUnit.skill is IUse || shipUnit.GetBuff<Buff_Use>() != null)
			{
				action(shipUnit);
			}
		}
	}

	public void OnUseListener(ShipUnitController shipUnitController, Action action)
	{
		if (IsSameFlag(shipUnitController))
		{
			// The parameter shadows the field, so this.shipUnitController is the unit that owns
			// the skill.
			this.shipUnitController.LoadPower(new PowerData(PowerDataType.PowerAdded, 1));
			SkillTextFlow();
		}
	}

	public void OnUseListenerPreview(ShipUnitController shipUnitController, Action action)
	{
		if (IsSameFlag(shipUnitController))
		{
			this.shipUnitController.LoadPowerPreview(new PowerData(PowerDataType.PowerAdded, 1));
		}
	}
}
