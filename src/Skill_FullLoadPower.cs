/*
 * When power is loaded into any unit with this unit's flag whose skill implements ILoadFull, this
 * unit gains args[0] extra power, live or preview.
 */
using System;
using UnityEngine;
using DG.Tweening;
using HarmonyLib;
using UnityEngine.UI;
using UnityEngine.Events;
using Febucci.UI;
using TMPro;
using Steamworks;

public class Skill_FullLoadPower : ShipUnitSkill, IPowerLoaded, IRangeEffectSelfUnit {
	public void OnPowerLoaded(PowerData powerData) {
		if (!IsSameFlag(powerData.shipUnitController)) {
			return;
		}
		// The check is on the receiving unit's skill, not this unit's.
		if (powerData.shipUnitController.skill is ILoadFull) {
			shipUnitController.LoadPower(new PowerData(PowerDataType.PowerExtra, args[0]), false);
			SkillTextFlow();
		}
	}

	public void OnPowerLoadedPreview(PowerData powerData) {
		if (!IsSameFlag(powerData.shipUnitController)) {
			return;
		}
		if (powerData.shipUnitController.skill is ILoadFull) {
			shipUnitController.LoadPowerPreview(new PowerData(PowerDataType.PowerExtra, args[0]));
		}
	}

	/// <summary>
	/// The range highlight lists this ship's units whose skill implements ILoadFull, the same units
	/// that trigger the grant.
	/// </summary>
	public void OnRangeEffectSelfUnit(Action<ShipUnitController> action) {
		foreach (var unit in GetShipUnits()) {
			if (unit.skill is ILoadFull) {
				action(unit);
			}
		}
	}
}
