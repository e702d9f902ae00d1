/*
 * Keeps in num the highest single power loaded into this unit. Each load at least as high as that
 * record raises it and grants extra power equal to the load. The record is written to a "Text"
 * mesh and exposed through loadedPowerDesc in extraArgs.
 */
using UnityEngine;
using DG.Tweening;
using HarmonyLib;
using UnityEngine.UI;
using UnityEngine.Events;
using Febucci.UI;
using TMPro;
using Steamworks;

public class Skill_IncreasePowerUp : ShipUnitSkill, IPowerLoaded {
	[CopyThis]
	DynamicValue<string> loadedPowerDesc = new DynamicValue<string>("0");

	private TextMeshPro text;

	public override void OnInitController(ShipUnitController shipUnitController) {
		base.OnInitController(shipUnitController);
		// Adding the string value to extraArgs lets skill descriptions show the current record.
		extraArgs.Add(loadedPowerDesc);
	}
	public override void InitControllerAfter() {
		text = this.FindModPartComponentByName<TextMeshPro>("Text");
		if (text == null) {
			return;
		}
		// The description is updated only when the Text mesh exists, because a missing mesh
		// returns first.
		loadedPowerDesc.Value = num.Value.ToString();
		text.text = loadedPowerDesc.Value;
	}

	public void OnPowerLoaded(PowerData powerData) {
		if (powerData.shipUnitController != this.shipUnitController) {
			return;
		}
		// The comparison is greater-or-equal, so ties grant too. With record 3, a load of 5 sets
		// record 5 and grants 5, another 5 grants 5 again, and a load of 2 grants nothing.
		if (powerData.power >= num.Value) {
			num.Value = powerData.power;
			shipUnitController.LoadPower(new PowerData(PowerDataType.PowerExtra, powerData.power), false);
			SkillTextFlow();
		}
		// The display is refreshed after every own load, whether or not the record changed.
		InitControllerAfter();
	}

	public void OnPowerLoadedPreview(PowerData powerData) {
		if (powerData.shipUnitController != this.shipUnitController) {
			return;
		}
		if (powerData.power >= numPreview.Value) {
			numPreview.Value = powerData.power;
			shipUnitController.LoadPowerPreview(new PowerData(PowerDataType.PowerExtra, powerData.power));
		}
	}
}
