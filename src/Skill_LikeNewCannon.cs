/*
 * Records each distinct power value loaded into this cannon. A value already recorded grants extra
 * power equal to it. Nine text meshes named "1" to "9" show recorded values in white and others in
 * gray, and equalCount receives the sorted values joined together, or "N/A" when none.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using HarmonyLib;
using UnityEngine.UI;
using UnityEngine.Events;
using Febucci.UI;
using System.Linq;
using TMPro;
using Steamworks;

public class Skill_LikeNewCannon : ShipUnitSkill, IPowerLoaded {
	[CopyThis]
	DynamicValue<string> equalCount = new DynamicValue<string>("N/A");
	[CopyThis]
	List<int> nums = new List<int>();

	List<TextMeshPro> texts = new List<TextMeshPro>();

	public override void OnInitController(ShipUnitController shipUnitController) {
		base.OnInitController(shipUnitController);
		// Exposing equalCount in extraArgs lets skill descriptions show the recorded values.
		extraArgs.Add(equalCount);
	}

	public override void InitControllerAfter() {
		// Meshes are looked up by the names "1" to "9". A missing name is skipped rather than
		// added as null.
		for (int i = 1; i <= 9; i++) {
			var powerText = this.FindModPartComponentByName<TextMeshPro>(i.ToString());
			if (powerText != null) {
				texts.Add(powerText);
			}
		}
		Check();
	}

	public void OnPowerLoaded(PowerData powerData) {
		if (powerData.shipUnitController != this.shipUnitController) {
			return;
		}
		// Only units tagged Cannon record values or receive grants.
		if (powerData.shipUnitController.shipUnitTag == ShipUnitTag.Cannon) {
			// The first load of a value only records it. A later load of the same value grants
			// extra equal to it, so loads of 3 then 3 grant 3 on the second.
			if (!nums.Contains(powerData.power)) {
				nums.Add(powerData.power);
			} else {
				shipUnitController.LoadPower(new PowerData(PowerDataType.PowerExtra, powerData.power), false);
				SkillTextFlow();
			}
			Check();
		}
	}

	public void OnPowerLoadedPreview(PowerData powerData) {
		if (powerData.shipUnitController != this.shipUnitController) {
			return;
		}
		if(powerData.shipUnitController.shipUnitTag == ShipUnitTag.Cannon) {
			// Preview does not record values, so only values already recorded live show a preview
			// grant.
			if (nums.Contains(powerData.power)) {
				shipUnitController.LoadPowerPreview(new PowerData(PowerDataType.PowerExtra, powerData.power));
			}
		}

	}

	void Check() {
		// Without meshes, neither the colors nor the equalCount label are updated.
		if (texts.Count == 0) {
			return;
		}
		for (int i = 0; i < 9; i++) {
			if (nums.Contains(i + 1)) {
				texts[i].color = Color.white;
			} else {
				texts[i].color = Color.gray;
			}
		}
		string str = null;
		// Sorting before concatenation gives a stable label: recorded 5 then 2 becomes "25".
		nums.Sort();
		for (int i = 0; i < nums.Count; i++) {
			str += nums[i].ToString();
		}
		if(nums.Count == 0) {
			str = "N/A";
		}
		equalCount.Value = str;
	}
}
