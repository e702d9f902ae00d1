/*
 * When the tricolor trigger fires, loads three energies of args[0] each, one purple, one blue and
 * one white, into the unit to the left if it has any slots. Any unit tag counts. The preview loads
 * the same three, passing null as the second argument.
 */
using UnityEngine;
using DG.Tweening;

public class Skill_LoadBehindr3ColorPoint : ShipUnitSkill, ITriColor, IRangeEffectUnit
{
	public void OnRangeEffectUnit(System.Action<ShipUnitController> action)
	{
		GetDirUnitsAction(delegate (ShipUnitController unit)
		{
			if (unit.unitSlots.Count > 0)
			{
				action(unit);
			}
		}, ShipUnitTag.NoLimit, new Vector2Int[] { Vector2Int.left });
	}

	public void OnTriColor()
	{
		GetDirUnitsAction(delegate (ShipUnitController unit)
		{
			if (unit.unitSlots.Count > 0)
			{
				// The colors load in the order purple, blue, white.
				unit.LoadEnergy(new EnergyData(args[0], PowerColor.Purple));
				unit.LoadEnergy(new EnergyData(args[0], PowerColor.Blue));
				unit.LoadEnergy(new EnergyData(args[0], PowerColor.White));
			}
		}, ShipUnitTag.NoLimit, new Vector2Int[] { Vector2Int.left });
		// SkillTextFlow runs even when the left unit has no slots or no unit is found.
		SkillTextFlow();
	}
	public void OnTriColorPreview()
	{
		GetDirUnitsAction(delegate (ShipUnitController unit)
		{
			if (unit.unitSlots.Count > 0)
			{
				unit.LoadEnergyPreview(new EnergyData(args[0], PowerColor.Purple), null);
				unit.LoadEnergyPreview(new EnergyData(args[0], PowerColor.Blue), null);
				unit.LoadEnergyPreview(new EnergyData(args[0], PowerColor.White), null);
			}
		}, ShipUnitTag.NoLimit, new Vector2Int[] { Vector2Int.left });
	}
}
