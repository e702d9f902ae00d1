/*
 * During the player's turn, each created energy whose colors include purple gives this unit
 * args[0] extra power. The preview does the same only when the preview energy shows its color.
 */
using UnityEngine;
using DG.Tweening;
using HarmonyLib;
using UnityEngine.UI;
using UnityEngine.Events;
using Febucci.UI;
using TMPro;
using Steamworks;
public class Skill_GenerateSence : ShipUnitSkill, ICreatedPower {
	public void OnCreatedPower(EnergyData energyData) {
		if (Singleton<BattleManager>.Instance().turnStatus == TurnStatus.PlayerTurn) {

			if (energyData.powerColors.HasColor(PowerColor.Purple)) {
				shipUnitController.LoadPower(new PowerData(PowerDataType.PowerExtra, args[0]), false);
				SkillTextFlow();
			}
		}
	}

	public void OnCreatedPowerPreview(EnergyDataPreview energyDataPreview) {
		if (Singleton<BattleManager>.Instance().turnStatus == TurnStatus.PlayerTurn) {

			// While the preview energy's color is hidden, no preview grant is shown, even for
			// purple energy.
			if (energyDataPreview.showPowerColor) {
				if (energyDataPreview.powerColors.HasColor(PowerColor.Purple)) {
					shipUnitController.LoadPowerPreview(new PowerData(PowerDataType.PowerExtra, args[0]));
				}
			}
		}
	}
}
