/*
 * During the player's turn, each energy in the create-power step whose colors include white gives
 * this unit args[0] extra power. The preview mirrors this only when the energy's color is shown.
 */
using UnityEngine;
using DG.Tweening;
using HarmonyLib;
using UnityEngine.UI;
using UnityEngine.Events;
using Febucci.UI;
using TMPro;
using Steamworks;

public class Skill_GenerateSenceWhite : ShipUnitSkill, ICreatePower {
	public void OnCreatePower(EnergyData energyData) {
		if (Singleton<BattleManager>.Instance().turnStatus == TurnStatus.PlayerTurn) {
			if (energyData.powerColors.HasColor(PowerColor.White)) {
				shipUnitController.LoadPower(new PowerData(PowerDataType.PowerExtra, args[0]), false);
				SkillTextFlow();
			}
		}
		
	}

	public void OnCreatePowerPreview(EnergyDataPreview energyDataPreview) {
		if (Singleton<BattleManager>.Instance().turnStatus == TurnStatus.PlayerTurn) {
			// A preview energy with a hidden color gives no preview grant, because its colors are
			// not meant to be known yet.
			if (energyDataPreview.showPowerColor) {
				if (energyDataPreview.powerColors.HasColor(PowerColor.White)) {
					shipUnitController.LoadPowerPreview(new PowerData(PowerDataType.PowerExtra, args[0]));
				}
			}
		}
	}
}
