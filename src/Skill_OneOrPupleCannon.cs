/*
 * Loads an extra power of args[0] into this unit when a loaded power is 1, or came from an energy
 * that had power 1 when tried here. It loads another when the power's source colours include
 * purple, so a purple power of 1 triggers twice. OnTryLoadPower records the qualifying energies
 * for the later load check. Preview keeps its own list, emptied at OnPreviewEnd.
 */
using System.Collections.Generic;
public class Skill_OneOrPupleCannon : ShipUnitSkill, IPowerLoaded, ITryLoadPower, IPreviewEnd
{
	/// <summary>
	/// Energies of power 1 tried on this unit, matched against PowerData.from so a load still
	/// counts when its power no longer reads 1.
	/// </summary>
	private List<EnergyData> energyDatas = new List<EnergyData>();

	private List<EnergyData> energyDatasPreview = new List<EnergyData>();

	public void OnPowerLoaded(PowerData powerData)
	{
		if (powerData.shipUnitController != shipUnitController)
		{
			return;
		}
		if (powerData.power == 1 || energyDatas.Contains(powerData.from))
		{
			shipUnitController.LoadPower(new PowerData(PowerDataType.PowerExtra, args[0]));
			SkillTextFlow();
		}
		if (powerData.GetFromPowerColors().HasColor(PowerColor.Purple))
		{
			shipUnitController.LoadPower(new PowerData(PowerDataType.PowerExtra, args[0]));
			SkillTextFlow();
		}
	}

	public void OnPowerLoadedPreview(PowerData powerData)
	{
		if (powerData.shipUnitController != shipUnitController)
		{
			return;
		}
		if (powerData.power == 1 || energyDatasPreview.Contains(powerData.from))
		{
			shipUnitController.LoadPowerPreview(new PowerData(PowerDataType.PowerExtra, args[0]));
		}
		if (powerData.GetFromPowerColors().HasColor(PowerColor.Purple))
		{
			shipUnitController.LoadPowerPreview(new PowerData(PowerDataType.PowerExtra, args[0]));
		}
	}

	public void OnPreviewEnd()
	{
		energyDatasPreview.Clear();
	}

	public void OnTryLoadPower(EnergyData energyData, ShipUnitController shipUnitController)
	{
		if (!(shipUnitController != this.shipUnitController) && energyData.power == 1)
		{
			energyDatas.Add(energyData);
		}
	}

	public void OnTryLoadPowerPreview(EnergyData energyData, ShipUnitController shipUnitController)
	{
		if (!(shipUnitController != this.shipUnitController) && energyData.power == 1)
		{
			energyDatasPreview.Add(energyData);
		}
	}
}
