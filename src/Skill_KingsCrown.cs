/*
 * Rewards a turn in which this unit did not lose. OnTurnCaculate resets num to 0, and OnLose sets
 * it to 1 if a loss happens during that turn. At OnTurnCaculateEnd, a num still at 0 adds args[0]
 * power to each own cannon with id 91068. The range effect highlights those same cannons.
 */
using System;

public class Skill_KingsCrown : ShipUnitSkill, ILose, ITurnCaculate, ITurnCaculateEnd, IRangeEffectUnit
{
	public override void OnInitController(ShipUnitController shipUnitController)
	{
		base.OnInitController(shipUnitController);
		CreateMaterial();
	}

	public void OnLose(DamageMaker damageMaker)
	{
		num.Value = 1;
	}

	public void OnTurnCaculate()
	{
		num.Value = 0;
	}

	public void OnTurnCaculateEnd()
	{
		if (num.Value == 0)
		{
			foreach (ShipUnitController shipCannon in GetShipCannons())
			{
				if (shipCannon.unitData.id == 91068)
				{
					// Each matching cannon gets its own PowerAdded of args[0]; for example, two
					// such cannons with args[0] = 2 each receive 2.
					shipCannon.LoadPower(new PowerData(PowerDataType.PowerAdded, args[0]));
				}
			}
			SkillTextFlow();
		}
	}

	public void OnRangeEffectUnit(Action<ShipUnitController> action)
	{
		foreach (ShipUnitController shipCannon in GetShipCannons())
		{
			if (shipCannon.unitData.id == 91068)
			{
				action(shipCannon);
			}
		}
	}
}
