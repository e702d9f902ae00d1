/*
 * Each player turn, loads args[0] purple energy once per unit slot, then shows the skill text.
 */
using UnityEngine;

public class Skill_SelfLoadEnergyEnemy : ShipUnitSkill, IPlayerTurn
{
	public void OnPlayerTurn()
	{
		for (int i = 0; i < shipUnitController.unitSlots.Count; i++)
		{
			LoadEnery(shipUnitController, args[0], PowerColor.Purple);
		}
		SkillTextFlow();
	}
}
