/*
 * Each time power is loaded into this unit, creates args[0] purple power, or its preview copy in
 * preview.
 */
using UnityEngine;
using DG.Tweening;

public class Skill_LittlePurplePower : ShipUnitSkill, IPowerLoaded
{
	public void OnPowerLoaded(PowerData powerData)
	{
		// Loads into other units are ignored.
		if (powerData.shipUnitController != shipUnitController)
		{
			return;
		}
		CreatePower(args[0], PowerColor.Purple);
		SkillTextFlow();
	}
	public void OnPowerLoadedPreview(PowerData powerData)
	{
		if (powerData.shipUnitController != shipUnitController)
		{
			return;
		}
		CreatePowerPreview(args[0], PowerColor.Purple);
	}
}
