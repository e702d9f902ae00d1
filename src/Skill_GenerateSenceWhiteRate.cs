/*
 * Counts white-sourced power loaded into this unit each player turn and rewards only the first
 * three. The first gives args[0] extra power, the second args[1] added power, and the third a
 * Buff_PowerRate source. Further white loads do nothing until the live counter is reset at player
 * turn init.
 */
using UnityEngine;
using DG.Tweening;
using HarmonyLib;
using UnityEngine.UI;
using UnityEngine.Events;
using Febucci.UI;
using TMPro;
using Steamworks;


public class Skill_GenerateSenceWhiteRate : ShipUnitSkill, IPowerLoaded, IPlayerTurnInit {
	public void OnPlayerTurnInit() {
		// Only the live counter is reset here.
		num.Value = 0;
	}

	public void OnPowerLoaded(PowerData powerData) {

		if (powerData.shipUnitController != this.shipUnitController) {
			return;
		}
		// The color is read from the power's source colors, so only loads originating from white
		// energy count.
		if (!powerData.GetFromPowerColors().HasColor(PowerColor.White)) {
			return;
		}

		// The cap of three keeps each reward to at most once per turn.
		if (num.Value >= 3) {
			return;
		}
		// The counter is raised before branching, so the value 1, 2 or 3 selects which reward this
		// load gets.
		num.Value++;
		SkillTextFlow();
		if (num.Value == 1) {
			shipUnitController.LoadPower(new PowerData(PowerDataType.PowerExtra, args[0]), false);
		} else if (num.Value == 2) {
			shipUnitController.LoadPower(new PowerData(PowerDataType.PowerAdded, args[1]), false);
		} else if (num.Value == 3) {
			shipUnitController.AddBuff<Buff_PowerRate>().AddSourcePublic();
		}
	}

	public void OnPowerLoadedPreview(PowerData powerData) {
		if (powerData.shipUnitController != this.shipUnitController) {
			return;
		}
		if (!powerData.GetFromPowerColors().HasColor(PowerColor.White)) {
			return;
		}

		if (numPreview.Value >= 3) {
			return;
		}

		numPreview.Value++;
		if (numPreview.Value == 1) {
			shipUnitController.LoadPowerPreview(new PowerData(PowerDataType.PowerExtra, args[0]));
		} else if (numPreview.Value == 2) {
			shipUnitController.LoadPowerPreview(new PowerData(PowerDataType.PowerAdded, args[1]));
		} else if (numPreview.Value == 3) {
			shipUnitController.AddBuffPreview<Buff_PowerRate>().AddSourcePublicPreview();
		}
	}

}
