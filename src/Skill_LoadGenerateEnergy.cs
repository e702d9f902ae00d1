/*
 * Each power load into this unit creates args[0] power of the color with value args[1], with a
 * matching preview call.
 */
using UnityEngine;
using DG.Tweening;

public class Skill_LoadGenerateEnergy : ShipUnitSkill, IPowerLoaded
{
	public void OnPowerLoaded(PowerData powerData)
	{
		// Loads into other units are ignored.
		if (powerData.shipUnitController != shipUnitController)
		{
			return;
		}
		CreatePower(args[0], (PowerColor)args[1]);
		SkillTextFlow();
	}
	public void OnPowerLoadedPreview(PowerData powerData)
	{
		if (powerData.shipUnitController != shipUnitController)
		{
			return;
		}
		CreatePowerPreview(args[0], (PowerColor)args[1]);
	}
}
