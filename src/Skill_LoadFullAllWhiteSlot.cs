/*
 * When loading is full, loads one white energy of 1 into each unit from GetShipUnits for every
 * empty slot of rare 1 it has. The shared slots list is rebuilt for each unit. The preview also
 * skips slots that already hold preview power. The range callback fires once per matching slot, so
 * a unit can be reported more than once.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class Skill_LoadFullAllWhiteSlot : ShipUnitSkill, ILoadFull, IRangeEffectUnit
{
	private List<ShipUnitSlot> slots = new List<ShipUnitSlot>();

	public void OnLoadFull()
	{
		foreach (ShipUnitController shipUnit in GetShipUnits())
		{
			slots.Clear();
			foreach (ShipUnitSlot unitSlot in shipUnit.unitSlots)
			{
				if (unitSlot.powerData == null && unitSlot.rare == 1)
				{
					slots.Add(unitSlot);
				}
			}
			for (int num = 0; num < slots.Count; num++)
			{
				// One energy is loaded onto the unit per counted slot; the slot objects themselves
				// are only counted, not passed.
				shipUnit.LoadEnergy(new EnergyData(1, PowerColor.White));
			}
		}
		SkillTextFlow();
	}

	public void OnLoadFullPreview()
	{
		foreach (ShipUnitController shipUnit in GetShipUnits())
		{
			slots.Clear();
			foreach (ShipUnitSlot unitSlot in shipUnit.unitSlots)
			{
				if (unitSlot.powerData == null && unitSlot.powerDataPreview == null && unitSlot.rare == 1)
				{
					slots.Add(unitSlot);
				}
			}
			for (int num = 0; num < slots.Count; num++)
			{
				shipUnit.LoadEnergyPreview(new EnergyData(1, PowerColor.White), null);
			}
		}
	}

	public void OnRangeEffectUnit(System.Action<ShipUnitController> action)
	{
		foreach (ShipUnitController shipUnit in GetShipUnits())
		{
			foreach (ShipUnitSlot unitSlot in shipUnit.unitSlots)
			{
				if (unitSlot.powerData == null && unitSlot.rare == 1)
				{
					action(shipUnit);
				}
			}
		}
	}
}
