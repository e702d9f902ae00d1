/*
 * When power is loaded into this unit, breaks args[0] on the enemy ship's break system and then
 * removes this unit from its ship. The preview marks the break damage and previews the removal.
 */
using UnityEngine;
using DG.Tweening;

public class Skill_LoadBreakEnemy : ShipUnitSkill, IPowerLoaded
{
	public void OnPowerLoaded(PowerData powerData)
	{
		if (powerData.shipUnitController != shipUnitController)
		{
			return;
		}
		Singleton<BattleManager>.Instance().enemyShip.breakSystem.BreakCount(args[0]);
		shipController.RemoveUnit(shipUnitController);
		SkillTextFlow();
	}
	public void OnPowerLoadedPreview(PowerData powerData)
	{
		if (powerData.shipUnitController != shipUnitController)
		{
			return;
		}
		Singleton<BattleManager>.Instance().enemyShip.SignBreakDamagePreview(args[0]);
		shipController.RemoveUnitPreview(shipUnitController);
	}
}
