/*
 * Grants this unit extra power of args[0] whenever power enters its own container, with a live
 * path and a preview path that mirror each other. Every PowerData the skill creates is kept in a
 * list so that its arrival is ignored and does not trigger another grant. A pair of flags records
 * whether added power has armed the effect. Until a flag is set, a PowerAdded delivery is dropped
 * unless added power is active and its total is positive. Slot changes replay one grant per filled
 * slot entry and then resync the flag from IsAddedActive.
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
public class Skill_ExtraPower : ShipUnitSkill, IPowerToContainer, IClearLoadEnd {
	/// <summary>
	/// Holds every PowerData this skill has created. Both container callbacks return early on these
	/// items, so a grant never feeds back into another grant.
	/// </summary>
	List<PowerData> self = new List<PowerData>();

	/// <summary>
	/// Live arming flag. Once it is true, every delivery grants without further checks.
	/// </summary>
	DynamicValue<bool> triggerAdded = new DynamicValue<bool>(false);
	DynamicValue<bool> triggerAddedPreview = new DynamicValue<bool>(false);
	public override void InitBattleSkill() {
		base.InitBattleSkill();
		SignInDynamicValuePair(triggerAdded, triggerAddedPreview);
		// The slot-change event is unsubscribed in RemoveBattleSkill, so a removed skill stops
		// replaying grants.
		Singleton<EventCenter>.Instance().AddEventListener<ShipUnitController>(EventName.slotChange, RefreshSlot);
	}

	protected override void RemoveBattleSkill() {
		base.RemoveBattleSkill();
		Singleton<EventCenter>.Instance().RemoveEventListener<ShipUnitController>(EventName.slotChange, RefreshSlot);
	}

	void RefreshSlot(ShipUnitController shipUnitController) {
		// The event fires for every unit, so only changes to this skill's own unit are handled.
		if (shipUnitController == this.shipUnitController) {
			if (Singleton<PreviewManager>.Instance().isPreviewing) {
				foreach (ShipUnitSlot slot in shipUnitController.unitSlots) {
					// There is one grant per slot holding live or preview power, plus one per
					// non-null entry in each empty list. For example, a slot with powerData and
					// two non-null emptyDatas gives three DoPreview calls.
					if (slot.powerData != null || slot.powerDataPreview != null) {
						DoPreview();
					}
					foreach (PowerData item in slot.emptyDatas) {
						if (item != null) {
							DoPreview();
						}
					}
					foreach (PowerData item in slot.emptyDatasPreview) {
						if (item != null) {
							DoPreview();
						}
					}
				}
				triggerAddedPreview.Value = IsAddedActive();
			}
			else {
				foreach (ShipUnitSlot slot in shipUnitController.unitSlots) {
					if (slot.powerData != null) {
						Do();
					}
					foreach (PowerData item in slot.emptyDatas) {
						if (item != null) {
							Do();
						}
					}
				}
				triggerAdded.Value = IsAddedActive();
			}
		}
	}

	bool IsTriggerAdded() {
		// The autoPower setting bypasses the arming gate entirely, in both live and preview.
		if (Define.defineValue.autoPower) {
			return true;
		}
		return triggerAdded.Value;
	}

	bool IsTriggerAddedPreview() {
		if (Define.defineValue.autoPower) {
			return true;
		}
		return triggerAddedPreview.Value;
	}

	public void OnPowerToContainer(PowerData powerData) {
		if (powerData.shipUnitController != shipUnitController) {
			return;
		}
		if (self.Contains(powerData)) {
			return;
		}
		// If the flag is unset, a PowerAdded delivery arms the flag and falls through to a single
		// grant, but only when added power is active and its total is above zero; otherwise it is
		// ignored.
		if (!IsTriggerAdded()) {
			if (powerData.powerDataType == PowerDataType.PowerAdded) {
				if (IsAddedActive() && shipUnitController.GetUnitPowerAddedTotal() > 0) {
					triggerAdded.Value = true;
				} else {
					return;
				}
			}
		}
		if (!IsTriggerAdded()) {
			if (powerData.powerDataType == PowerDataType.Normal) {
				// An unarmed Normal delivery with a positive added total arms the flag and grants
				// twice: here and again below. With a zero total it still grants once.
				if (shipUnitController.GetUnitPowerAddedTotal() > 0) {
					triggerAdded.Value = true;
					Do();
				}
			}
		}

		Do();
	}

	public void OnPowerToContainerPreview(PowerData powerData) {
		if (powerData.shipUnitController != shipUnitController) {
			return;
		}
		if (self.Contains(powerData)) {
			return;
		}
		if (!IsTriggerAddedPreview()) {
			if (powerData.powerDataType == PowerDataType.PowerAdded) {
				if (IsAddedActive() && shipUnitController.GetUnitPowerAddedTotal() > 0) {
					triggerAddedPreview.Value = true;
				}
				else {
					return;
				}
			}
		}
		if (!IsTriggerAddedPreview()) {
			if (powerData.powerDataType == PowerDataType.Normal) {
				if (shipUnitController.GetUnitPowerAddedTotal() > 0) {
					triggerAddedPreview.Value = true;
					DoPreview();
				}
			}
		}

		DoPreview();
	}

	void Do() {
		PowerData powerData = new PowerData(PowerDataType.PowerExtra, args[0]);
		// The item goes into self before LoadPower. The container callback that fires for it
		// therefore hits the Contains check and stops.
		self.Add(powerData);
		shipUnitController.LoadPower(powerData, false);
	}

	void DoPreview() {
		PowerData powerData = new PowerData(PowerDataType.PowerExtra, args[0]);
		self.Add(powerData);
		shipUnitController.LoadPowerPreview(powerData);
	}

	public void OnClearLoadEnd() {
		// After a container clear, the live flag is recomputed so that arming reflects the current
		// added state.
		triggerAdded.Value = IsAddedActive();
	}
}
