/*
 * Collects units that lose while frontmost in a list shared by all instances. At the end of turn
 * calculation, each collected unit passes double its added power total to a random other cannon,
 * plays a jump effect and is removed from the ship.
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
using Utils;

public class Skill_JumpFrogPlayer : ShipUnitSkill, ITurnCaculatePre, ILose, ITurnCaculateEnd, IRangeEffectUnit {
	/// <summary>
	/// Because the list is static, the first instance whose OnTurnCaculateEnd runs processes and
	/// clears it, and later instances find it empty.
	/// </summary>
	static List<ShipUnitController> lose = new List<ShipUnitController>();
	public void OnLose(DamageMaker damageMaker) {
		if (IsFrontest()) {
			lose.Add(shipUnitController);
			SkillTextFlow();
		}
	}

	public void OnTurnCaculateEnd() {
		if (lose.Count > 0) {
			List<ShipUnitController> cannons = new List<ShipUnitController>();
			foreach (var item in GetShipCannons()) {
				if (!lose.Contains(item)) {
					cannons.Add(item);
				}
			}
			// If every cannon is in the list, the units are removed with no transfer.
			if (cannons.Count == 0) {
				foreach (var item in lose) {
					shipController.RemoveUnit(item);
				}
				lose.Clear();
				return;
			}
			for (int i = 0; i < lose.Count; i++) {

				// The target is picked separately for each lost unit, so two lost units can feed
				// the same cannon.
				ShipUnitController to = cannons.GetRandom<ShipUnitController>("key_" + GetType().Name);
				int num = lose[i].GetUnitPowerAddedTotal();
				// A lost unit with added total 4 gives its target a PowerAdded of 8.
				num *= 2;
				to.LoadPower(new PowerData(PowerDataType.PowerAdded, num), false);
				JumpFrogEffect(lose[i], to);
			}
			foreach (var item in lose) {
				shipController.RemoveUnit(item);
			}
			lose.Clear();
		}

	}

	public void OnTurnCaculatePre() {
		// Clearing at the start of calculation keeps losses from an earlier turn out of this one.
		lose.Clear();
	}

	public void JumpFrogEffect(ShipUnitController caster, ShipUnitController target) {
		GameObject _gameObject = Singleton<UIManager>.Instance().VFXEffect("Unit/JumpFrog", caster.transform.position, 3, null);
		// The effect spawns at the caster, its first child is moved onto the target, and it
		// follows the target's transform.
		_gameObject.transform.GetChild(0).transform.position = target.transform.position;
		_gameObject.transform.GetComponent<Effect_Follow>().Init(target.transform);
	}

	public void OnRangeEffectUnit(Action<ShipUnitController> action) {
		foreach (var item in GetShipCannons()) {
			if (item != this.shipUnitController) {
				action(item);
			}
		}
	}
}
