/*
 * Grants args[0] added power the first time each distinct power value is loaded into this cannon;
 * repeats give nothing. The preview keeps its own list, seeded from the live list at preview
 * start, so it shows grants only for values new to both. Nine text meshes show recorded values in
 * gray and unrecorded ones in white, and equalCount gets the sorted values joined with "/", or
 * "N/A" when none.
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

public class Skill_LikeNewCannonNew : ShipUnitSkill, IPowerLoaded, IPreviewStart {
	[CopyThis]
	DynamicValue<string> equalCount = new DynamicValue<string>("N/A");
	[CopyThis]
	List<int> nums = new List<int>();
	List<int> numsPreview = new List<int>();

	List<TextMeshPro> texts = new List<TextMeshPro>();
	public override void OnInitController(ShipUnitController shipUnitController) {
		base.OnInitController(shipUnitController);
		extraArgs.Add(equalCount);
	}

	public override void InitControllerAfter() {
		base.InitControllerAfter();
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
		if (powerData.shipUnitController.shipUnitTag == ShipUnitTag.Cannon) {
			if (!nums.Contains(powerData.power)) {
				nums.Add(powerData.power);
				// The grant is tied to a new value only, so each distinct power pays out once for
				// as long as nums keeps it.
				shipUnitController.LoadPower(new PowerData(PowerDataType.PowerAdded, args[0]), false);
				SkillTextFlow();
			}
			// The display is refreshed after every cannon load, even when nothing new was
			// recorded.
			Check();
		}
	}

	public void OnPowerLoadedPreview(PowerData powerData) {
		if (powerData.shipUnitController != this.shipUnitController) {
			return;
		}
		if (powerData.shipUnitController.shipUnitTag == ShipUnitTag.Cannon) {
			// Values are recorded in the preview list, so a repeated value within one preview
			// session shows only one grant.
			if (!numsPreview.Contains(powerData.power)) {
				numsPreview.Add(powerData.power);
				shipUnitController.LoadPowerPreview(new PowerData(PowerDataType.PowerAdded, args[0]));
			}
		}
	}

	public void OnPreviewStart(ShipUnitController shipUnitController) {
		// Reseeding from nums at each preview start drops values added by an earlier preview.
		numsPreview.Clear();
		foreach (var item in nums) {
			numsPreview.Add(item);
		}
	}

	void Check() {
		if (texts.Count == 0) {
			return;
		}
		for (int i = 0; i < 9; i++) {
			if (nums.Contains(i + 1)) {
				texts[i].color = Color.gray;
			} else {
				texts[i].color = Color.white;
			}
		}
		string str = null;
		nums.Sort();
		for (int i = 0; i < nums.Count; i++) {
			// "/" is placed between entries only, so recorded 7, 2 and 4 read "2/4/7".
			if (i != nums.Count - 1) {
				str += nums[i].ToString() + "/";
			} else {
				str += nums[i].ToString();
			}
		}
		if (nums.Count == 0) {
			str = "N/A";
		}
		equalCount.Value = str;
	}
}
