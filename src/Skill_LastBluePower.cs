/*
 * When blue-sourced power is being loaded into a cannon on this unit's side and no other blue
 * power is left in hand, the cannon gets an extra args[0] PowerExtra load. The preview path
 * matches the power in flight by its controller being the dragged one and ignores preview entries
 * with no energy data.
 */
using UnityEngine;
using DG.Tweening;

public class Skill_LastBluePower : ShipUnitSkill, IPowerLoading, IRangeEffectUnit
{
	public void OnPowerLoading(PowerData powerData)
	{
		if (!IsSameFlag(powerData.shipUnitController))
		{
			return;
		}
		if (powerData.shipUnitController.shipUnitTag != ShipUnitTag.Cannon)
		{
			return;
		}
		if (!powerData.GetFromPowerColors().HasColor(PowerColor.Blue))
		{
			return;
		}
		foreach (EnergyData handPower in Singleton<PowerManager>.Instance().GetHandPowers())
		{
			// The power being loaded is excluded by reference, so only other blue hand powers
			// block the bonus, and one of them is enough.
			if (handPower.powerColors.HasColor(PowerColor.Blue) && handPower != powerData.from)
			{
				return;
			}
		}
		powerData.shipUnitController.LoadPower(new PowerData(PowerDataType.PowerExtra, args[0]));
		SkillTextFlow();
	}
	public void OnPowerLoadingPreview(PowerData powerData)
	{
		if (!IsSameFlag(powerData.shipUnitController))
		{
			return;
		}
		if (powerData.shipUnitController.shipUnitTag != ShipUnitTag.Cannon)
		{
			return;
		}
		if (!powerData.GetFromPowerColors().HasColor(PowerColor.Blue))
		{
			return;
		}
		foreach (EnergyDataPreview handPower in Singleton<PowerManager>.Instance().GetHandPowersPreview())
		{
			// In preview, the power being loaded is recognised by its controller being the dragged
			// one rather than by reference.
			if (handPower.powerColors.HasColor(PowerColor.Blue) && handPower.energyData != null && handPower.energyData.powerController != PowerController.draggingPowerController)
			{
				return;
			}
		}
		powerData.shipUnitController.LoadPowerPreview(new PowerData(PowerDataType.PowerExtra, args[0]));
	}
	public void OnRangeEffectUnit(System.Action<ShipUnitController> action)
	{
		// The range covers every cannon from GetShipCannons.
		foreach (ShipUnitController shipCannon in GetShipCannons())
		{
			action(shipCannon);
		}
	}
}
