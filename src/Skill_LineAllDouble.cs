/*
 * Aura that adds this skill as a Buff_PowerRate source on cannons that IsTargetSameLine accepts,
 * on this ship and the opposite ship, and removes it from the others. It is re-evaluated on every
 * update. Live and preview sources are kept apart, and the preview also covers units pending
 * removal. When this unit is destroying, or pending removal in the preview, it withdraws its
 * source from every cannon instead.
 */
using System;
using UnityEngine;
using DG.Tweening;
using HarmonyLib;
using UnityEngine.UI;
using UnityEngine.Events;
using Febucci.UI;
using System.Linq;
using TMPro;
using Steamworks;

public class Skill_LineAllDouble : ShipUnitSkill, IUpdater , IRangeEffectUnit, IAuraBuffSource {
	/// <summary>
	/// Withdraws this skill's live source from all own and opposite cannons, skipping null entries.
	/// The opposite side is touched only when an enemy ship exists.
	/// </summary>
	public void RemoveAllBuffs() {
		foreach (var item in GetShipCannons()) {
			if (item == null) {
				continue;
			}
			Buff_PowerRate buff_PowerRate = item.GetBuff<Buff_PowerRate>();
			buff_PowerRate?.RemoveSource(this);
		}
		BattleManager battleManager = Singleton<BattleManager>.Instance();
		if (battleManager.enemyShip != null) {
			foreach (var item in GetOppositeShipCannons()) {
				if (item == null) {
					continue;
				}
				Buff_PowerRate buff_PowerRate = item.GetBuff<Buff_PowerRate>();
				buff_PowerRate?.RemoveSource(this);
			}
		}
	}
	
	public void RemoveAllBuffsPreview() {
		// Units pending removal are included so that cannons disappearing in the preview also lose
		// this preview source.
		foreach (var item in GetShipCannons().Concat(shipController.shipUnitControllersRemove)) {
			if (item == null) {
				continue;
			}
			Buff_PowerRate buff_PowerRate = item.GetBuff<Buff_PowerRate>();
			buff_PowerRate?.RemoveSourcePreview(this);
		}
		BattleManager battleManager = Singleton<BattleManager>.Instance();
		if (battleManager.enemyShip != null) {
			foreach (var item in GetOppositeShipCannons()) {
				if (item == null) {
					continue;
				}
				Buff_PowerRate buff_PowerRate = item.GetBuff<Buff_PowerRate>();
				buff_PowerRate?.RemoveSourcePreview(this);
			}
		}
	}

	public void OnRangeEffectUnit(Action<ShipUnitController> action) {
		// The range shows own cannons in this unit's row, plus opposite cannons in the row given
		// by OppositeShipY when an enemy ship exists.
		foreach (var item in GetShipCannonsByLine(shipUnitController.coor.y)) {
			action(item);
		}
		BattleManager battleManager = Singleton<BattleManager>.Instance();
		if (battleManager.enemyShip != null) {

			foreach (var item in GetOppositeCannonsByLine(OppositeShipY())) {
				action(item);
			}
		}
	}

	public void OnUpdater() {
		BattleManager battleManager = Singleton<BattleManager>.Instance();
		// Nothing is re-evaluated outside an active battle, at battle end or during turn
		// calculation, so sources stay as they were during those phases.
		if (battleManager.battleOver || !battleManager.inBattle) {
			return;
		}
		if (battleManager.turnStatus == TurnStatus.BattleEnd || battleManager.turnStatus == TurnStatus.TurnCaculate) {
			return;
		}
		if (!Singleton<PreviewManager>.Instance().isPreviewing) {
			// A destroying unit withdraws every source it gave and skips the per-cannon checks.
			if (shipUnitController.destroying) {
				RemoveAllBuffs();
				return;
			}
			foreach (var item in GetShipCannons()) {
				CheckUnit(item);
			}
			foreach (var item in GetOppositeShipCannons()) {
				CheckUnit(item);
			}
		} else {
			// In preview, a unit pending removal withdraws only its preview sources, leaving the
			// live buffs unchanged.
			if (shipController.shipUnitControllersRemove.Contains(shipUnitController)) {
				RemoveAllBuffsPreview();
				return;
			}
			foreach (var item in GetShipCannons().Concat(shipController.shipUnitControllersRemove)) {
				CheckUnitPreview(item);
			}
			foreach (var item in GetOppositeShipCannons()) {
				CheckUnitPreview(item);
			}
		}
	}

	void CheckUnit(ShipUnitController unit) {
		// Each update either adds or removes this source on every checked cannon, so moving a
		// cannon out of the line drops its buff on the next update.
		if (IsTargetSameLine(unit)) {
			unit.AddBuff<Buff_PowerRate>().AddSource(this);

		} else {
			Buff_PowerRate buff_PowerRate = unit.GetBuff<Buff_PowerRate>();
			buff_PowerRate?.RemoveSource(this);
		}
	}

	void CheckUnitPreview(ShipUnitController unit) {
		if (IsTargetSameLine(unit)) {
			unit.AddBuffPreview<Buff_PowerRate>().AddSourcePreview(this);

		} else {
			Buff_PowerRate buff_PowerRate = unit.GetBuff<Buff_PowerRate>();
			buff_PowerRate?.RemoveSourcePreview(this);
		}
	}

	

}
