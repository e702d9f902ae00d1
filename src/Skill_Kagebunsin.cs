/*
 * Lets this unit be moved into an empty cell as a clone, at the cost of one exchange. The preview
 * path builds a preview clone, stores it in target and spends a preview exchange. The live
 * OnExchangePre then commits that clone: it spends a real exchange, merges the clone's preview
 * power data into its real list and takes it off the ship's pending-add list. With no preview
 * target, a live clone is made directly only in a custom wanted mode with previews disabled.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using HarmonyLib;
using UnityEngine.UI;
using UnityEngine.Events;
using Febucci.UI;
using TMPro;
using Steamworks;

public class Skill_Kagebunsin : ShipUnitSkill, IExchangePre, ILateUpdater {
	public ShipUnitController target;
	public void OnExchangePre(ShipCell shipCell_1, ShipCell shipCell_2) {
		if (target != null) {
			// With no exchange left, the preview clone is dropped without being committed.
			if (shipController.shipData.currentExchange < 1) {
				target = null;
				return;
			}
			shipController.shipData.SetExchange_Battle(-1);
			// Preview-added power data is moved into powerDatas and preview-removed data is taken
			// out, so the clone keeps what the preview showed.
			foreach (var item in target.powerDataContainer.powerDatasPreviewAdd) {
				target.powerDataContainer.powerDatas.Add(item);
			}
			target.powerDataContainer.powerDatasPreviewAdd.Clear();
			foreach (var item in target.powerDataContainer.powerDatasPreviewRemove) {
				target.powerDataContainer.powerDatas.Remove(item);
			}
			target.powerDataContainer.powerDatasPreviewRemove.Clear();
			(shipController as PlayerShipController).shipUnitControllersAdd.Remove(target);
			target = null;
			SkillTextFlow();
		} else {
			// The direct path runs only when the current wanted process is a custom mode whose
			// noPreview is set.
			if (Singleton<WantedManager>.Instance().wantedProcess != null && Singleton<WantedManager>.Instance().wantedProcess.isCusMod && Singleton<WantedManager>.Instance().wantedProcess.cusMod.noPreview) {
				// One of the two cells must hold this unit and the other must be empty; the empty
				// one becomes the clone's position.
				if ((shipCell_2 == shipUnitController.shipCell && shipCell_1.shipUnitController == null) || (shipCell_1 == shipUnitController.shipCell && shipCell_2.shipUnitController == null)) {
					if (shipController.shipData.currentExchange < 1) {
						return;
					}

					shipController.shipData.SetExchange_Battle(-1);
					(shipController as PlayerShipController).CloneUnitTo(shipUnitController, shipCell_1.shipUnitController == null ? shipCell_1.coor : shipCell_2.coor);
					SkillTextFlow();
					// Setting preview makes OnLateUpdater send dragEnd once previewing and
					// exchanging end.
					preview = true;
				}
			}
		}
	}
	bool preview = false;

	public void OnExchangePrePreview(ShipCell shipCell_1, ShipCell shipCell_2) {
		// Both fields are reset on every preview, so a stale clone from an earlier preview is
		// never committed.
		preview = false;
		target = null;
		if ((shipCell_2 == shipUnitController.shipCell && shipCell_1.shipUnitController == null) || (shipCell_1 == shipUnitController.shipCell && shipCell_2.shipUnitController == null)) {

			if (shipController.previewCurrentExchange < 1) {
				target = null;
				return;
			}
			// The preview exchange count is decremented through the ref argument, leaving the live
			// count untouched.
			shipController.shipData.SetExchange_BattlePreview(ref shipController.previewCurrentExchange, -1);
			target = (shipController as PlayerShipController).CloneUnitToPreview(shipUnitController, shipCell_1.shipUnitController == null ? shipCell_1.coor : shipCell_2.coor);
			preview = true;
		}
	}

	public void OnLateUpdater() {
		if (preview) {
			if (!Singleton<PreviewManager>.Instance().isPreviewing) {
				if (!Singleton<PreviewManager>.Instance().isExchanging) {
					// dragEnd is sent with null arguments, and the flag is cleared so the event
					// fires once per clone.
					Singleton<EventCenter>.Instance().EventTrigger<object, UnitData>(EventName.dragEnd, null, null);
					preview = false;
				}
			}
		}
	}
}
