/*
 * When power is loaded into this unit, creates new power of the same amount whose colors are the
 * source's colors plus blue. There is a matching preview path.
 */
using UnityEngine;
using DG.Tweening;

public class Skill_LoadExtraAddBlue : ShipUnitSkill, IPowerLoaded
{
	public void OnPowerLoaded(PowerData powerData)
	{
		if (powerData.shipUnitController != shipUnitController)
		{
			return;
		}
		PowerColors powerColors = new PowerColors(powerData.GetFromPowerColors());
		// For example, a purple load of 4 creates purple-and-blue power of 4.
		powerColors.AddColor(PowerColor.Blue);
		CreatePower(powerData.power, powerColors);
		SkillTextFlow();
	}
	public void OnPowerLoadedPreview(PowerData powerData)
	{
		if (powerData.shipUnitController != shipUnitController)
		{
			return;
		}
		PowerColors powerColors = new PowerColors(powerData.GetFromPowerColors());
		powerColors.AddColor(PowerColor.Blue);
		CreatePowerPreview(powerData.power, powerColors);
	}
}
