/*
 * Whenever a unit sharing this unit's flag receives power and reports zero empty slots, this unit
 * gains args[0] extra power, live or preview.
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

public class Skill_LastEmptyLoadCannon : ShipUnitSkill, ILoadPower, IRangeEffectSelfUnit {
	public void OnLoadPower(PowerData powerData) {
		if (!IsSameFlag(powerData.shipUnitController)) {
			return;
		}
		// The empty-slot count is read on the receiving unit at load time. The preview uses its
		// separate preview count.
		if (powerData.shipUnitController.GetEmptySlotNum() == 0) {
			shipUnitController.LoadPower(new PowerData(PowerDataType.PowerExtra, args[0]), false);
			SkillTextFlow();
		}
	}

	public void OnLoadPowerPreview(PowerData powerData) {
		if (!IsSameFlag(powerData.shipUnitController)) {
			return;
		}
		if (powerData.shipUnitController.GetEmptySlotNumPreview() == 0) {
			shipUnitController.LoadPowerPreview(new PowerData(PowerDataType.PowerExtra, args[0]));
		}
	}

	/// <summary>
	/// The range highlight lists units on this ship that have at least one slot, since only those
	/// can reach zero empty slots.
	/// </summary>
	public void OnRangeEffectSelfUnit(Action<ShipUnitController> action) {
		foreach (var shipUnit in GetShipUnits()) {
			if (shipUnit.unitSlots.Count > 0) {
				action(shipUnit);
			}
		}
	}
}
