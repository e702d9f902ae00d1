/*
 * When another unit on the same side, with a different data ID, loads a power of 1, this unit
 * loads one purple energy of 1. Energies of power 1 tried on such units are recorded first, so a
 * power that came from one of them still counts if its value changed. Preview uses its own list,
 * cleared at preview end, and loads preview energy without text.
 */
using System;
using System.Collections.Generic;
public class Skill_OtherLoadOneMeLoadOne : ShipUnitSkill, IPowerLoaded, IRangeEffectSelfUnit, ITryLoadPower, IPreviewEnd
{
	private List<EnergyData> energyDatas = new List<EnergyData>();

	private List<EnergyData> energyDatasPreview = new List<EnergyData>();

	public void OnRangeEffectSelfUnit(Action<ShipUnitController> action)
	{
		foreach (ShipUnitController shipUnit in GetShipUnits())
		{
			// Marks units whose unitData.id differs from this one's and which have at least one
			// slot.
			if (shipUnit.unitData.id != shipUnitController.unitData.id && shipUnit.unitSlots.Count > 0)
			{
				action(shipUnit);
			}
		}
	}

	public void OnPowerLoaded(PowerData powerData)
	{
		// LoadEnergy is the last condition, so it runs only after every other check passes, and
		// text shows only when it returns true.
		if (IsSameFlag(powerData.shipUnitController) && powerData.shipUnitController != shipUnitController && (powerData.power == 1 || energyDatas.Contains(powerData.from)) && powerData.shipUnitController.unitData.GetData().ID != shipUnitController.unitData.GetData().ID && shipUnitController.LoadEnergy(new EnergyData(1, PowerColor.Purple)))
		{
			SkillTextFlow();
		}
	}

	public void OnPowerLoadedPreview(PowerData powerData)
	{
		if (IsSameFlag(powerData.shipUnitController) && powerData.shipUnitController != shipUnitController && (powerData.power == 1 || energyDatasPreview.Contains(powerData.from)) && powerData.shipUnitController.unitData.GetData().ID != shipUnitController.unitData.GetData().ID)
		{
			shipUnitController.LoadEnergyPreview(new EnergyData(1, PowerColor.Purple));
		}
	}

	public void OnTryLoadPower(EnergyData energyData, ShipUnitController shipUnitController)
	{
		if (IsSameFlag(shipUnitController) && !(this.shipUnitController == shipUnitController) && energyData.power == 1 && this.shipUnitController.unitData.GetData().ID != shipUnitController.unitData.GetData().ID)
		{
			energyDatas.Add(energyData);
		}
	}

	public void OnTryLoadPowerPreview(EnergyData energyData, ShipUnitController shipUnitController)
	{
		if (IsSameFlag(shipUnitController) && !(this.shipUnitController == shipUnitController) && energyData.power == 1 && this.shipUnitController.unitData.GetData().ID != shipUnitController.unitData.GetData().ID)
		{
			energyDatasPreview.Add(energyData);
		}
	}

	public void OnPreviewEnd()
	{
		energyDatasPreview.Clear();
	}
}
