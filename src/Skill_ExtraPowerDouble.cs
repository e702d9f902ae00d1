/*
 * Copies each PowerExtra that reaches this unit's container into one new PowerExtra of the same
 * amount. The amount comes from powerExtraFunc when set, otherwise from powerExtra. Copies are
 * recorded in self, so a copy is never copied again.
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

public class Skill_ExtraPowerDouble : ShipUnitSkill, IPowerToContainer {

	List<PowerData> self = new List<PowerData>();

	public override void OnInitController(ShipUnitController shipUnitController) {
		base.OnInitController(shipUnitController);
		// The copy list is reset whenever the skill binds to a controller.
		self.Clear();
	}

	public void OnPowerToContainer(PowerData powerData) {

		if (powerData.shipUnitController != this.shipUnitController) {
			return;
		}
		if (self.Contains(powerData)) {
			return;
		}
		// Only PowerExtra items are copied; Normal and PowerAdded deliveries are ignored.
		if (powerData.powerDataType != PowerDataType.PowerExtra) {
			return;
		}
		int useExtra = 0;
		if (powerData.powerExtraFunc != null) {
			// When a func is present, the copy keeps the same func and is loaded even if the
			// computed amount is 0. Skill text shows only for a positive amount.
			useExtra = powerData.powerExtraFunc(powerData);
			PowerData powerDataNew = new PowerData(PowerDataType.PowerExtra, useExtra);
			self.Add(powerDataNew);
			powerDataNew.powerExtraFunc = powerData.powerExtraFunc;
			// The second LoadPower argument is false when the original sits in the container's
			// clearDatas, and true otherwise.
			if (shipUnitController.powerDataContainer.clearDatas.Contains(powerData)) {
				shipUnitController.LoadPower(powerDataNew, false);
			} else {
				shipUnitController.LoadPower(powerDataNew, true);
			}
			if (useExtra > 0) {
				SkillTextFlow();
			}
		} else {
			// Without a func, only positive amounts are copied. For example, powerExtra 3 loads a
			// new PowerExtra of 3.
			useExtra = powerData.powerExtra;

			if (useExtra > 0) {
				PowerData powerDataNew = new PowerData(PowerDataType.PowerExtra, useExtra);
				self.Add(powerDataNew);
				shipUnitController.LoadPower(powerDataNew, false);
				SkillTextFlow();
			}
		}
	}

	public void OnPowerToContainerPreview(PowerData powerData) {
		if (powerData.shipUnitController != this.shipUnitController) {
			return;
		}
		if (self.Contains(powerData)) {
			return;
		}
		if (powerData.powerDataType != PowerDataType.PowerExtra) {
			return;
		}
		int useExtra = 0;
		if (powerData.powerExtraFunc != null) {
			useExtra = powerData.powerExtraFunc(powerData);
		} else {
			useExtra = powerData.powerExtra;
		}

		// In preview, the computed amount only gates the copy; the copy itself is built from
		// powerExtra and carries the original func.
		if (useExtra > 0) {
			PowerData powerDataNew = new PowerData(PowerDataType.PowerExtra, powerData.powerExtra);
			self.Add(powerDataNew);
			powerDataNew.powerExtraFunc = powerData.powerExtraFunc;
			shipUnitController.LoadPowerPreview(powerDataNew);
		}
	}

}
