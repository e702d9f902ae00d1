/*
 * At each player-turn pre-after step, this unit loads one added power and shows its skill text,
 * unconditionally.
 */
using UnityEngine;
using DG.Tweening;
using HarmonyLib;
using UnityEngine.UI;
using UnityEngine.Events;
using Febucci.UI;
using TMPro;
using Steamworks;

public class Skill_LimitAddePowerAdded : ShipUnitSkill, IPlayerTurnPreAfter {
	public void OnPlayerTurnPreAfter() {
		shipUnitController.LoadPower(new PowerData(PowerDataType.PowerAdded, 1), false);
		SkillTextFlow();
	}
}
