/*
 * When a unit sharing this unit's flag is loaded with power from the single power left in hand,
 * this unit gains args[0] extra power.
 */
using UnityEngine;
using DG.Tweening;
using HarmonyLib;
using UnityEngine.UI;
using UnityEngine.Events;
using Febucci.UI;
using System.Linq;
using TMPro;
using Steamworks;

public class Skill_InfCannon : ShipUnitSkill, ILoadPower {
	public void OnLoadPower(PowerData powerData) {
		if (!IsSameFlag(powerData.shipUnitController)) {
			return;
		}
		// Power whose source has no powerController is ignored, so only power traced to a hand
		// power can trigger.
		if (powerData.from.powerController == null) {
			return;
		}
		// Both conditions must hold: exactly one power is in hand, and it is the source of this
		// load.
		if (Singleton<PowerManager>.Instance().GetHandPowersNum() == 1) {
			if (Singleton<PowerManager>.Instance().GetHandPowers()[0] == powerData.from) {
				shipUnitController.LoadPower(new PowerData(PowerDataType.PowerExtra, args[0]), false);
				SkillTextFlow();
			}
		}
	}

	public void OnLoadPowerPreview(PowerData powerData) {
		if (!IsSameFlag(powerData.shipUnitController)) {
			return;
		}
		if (powerData.from.powerController == null) {
			return;
		}
		if (Singleton<PowerManager>.Instance().GetHandPowersNum() == 1) {
			// Preview compares the preview hand's only entry with the preview counterpart of the
			// source. The count check still uses the live hand count.
			if (Singleton<PowerManager>.Instance().GetHandPowersPreview()[0] == Singleton<PowerManager>.Instance().GetPreviewByEnergyData(powerData.from)) {
				shipUnitController.LoadPowerPreview(new PowerData(PowerDataType.PowerExtra, args[0]));
			}
		}
	}
}
