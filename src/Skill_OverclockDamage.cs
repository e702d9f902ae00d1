/*
 * When a unit on the same side overclocks, deals args[0] damage to the opposite ship and turns on
 * the GunFire effect if it is off. Preview only marks the pending damage, and the range marks
 * units holding Buff_Overclock.
 */
using System;
using UnityEngine.VFX;
public class Skill_OverclockDamage : ShipUnitSkill, IOverclockListener, IRangeEffectUnit
{
	private VisualEffect visualEffect;

	public override void InitControllerAfter()
	{
		base.InitControllerAfter();
		visualEffect = FindModPartComponentByName<VisualEffect>("GunFire");
	}

	public void OnOverclockListner(ShipUnitController shipUnitController)
	{
		if (IsSameFlag(shipUnitController))
		{
			new DamageMaker(OppositeController(), shipController, args[0]).Damage(true);
			// The bool cast is Unity's existence check, so a missing GunFire part is skipped.
			if ((bool)visualEffect && !visualEffect.gameObject.activeSelf)
			{
				visualEffect.gameObject.SetActive(true);
			}
			SkillTextFlow();
		}
	}

	public void OnOverclockListnerPreview(ShipUnitController shipUnitController)
	{
		if (IsSameFlag(shipUnitController))
		{
			OppositeController().SignDamagePreview(args[0]);
		}
	}

	public void OnRangeEffectUnit(Action<ShipUnitController> action)
	{
		foreach (ShipUnitController shipUnit in GetShipUnits())
		{
			if (shipUnit.GetBuff<Buff_Overclock>() != null)
			{
				action(shipUnit);
			}
		}
	}
}
