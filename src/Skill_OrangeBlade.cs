/*
 * When a power whose source colours include purple finishes loading on this unit, builds a new
 * energy with the same power and colours and loads it into the unit again. Skill text shows if
 * that load succeeds.
 */
using System.Collections.Generic;
public class Skill_OrangeBlade : ShipUnitSkill, IPowerLoadedAfter
{
	/// <summary>
	/// Energies this skill created. A power coming from one of them is ignored, which stops the
	/// reload from retriggering itself endlessly. The list is shared by the live and preview paths.
	/// </summary>
	private List<EnergyData> selfCreateEnergy = new List<EnergyData>();

	public void OnPowerLoadedAfter(PowerData powerData)
	{
		if (powerData.shipUnitController != shipUnitController || !powerData.GetFromPowerColors().HasColor(PowerColor.Purple) || selfCreateEnergy.Contains(powerData.from))
		{
			return;
		}
		EnergyData energyData = new EnergyData(powerData.power, powerData.GetFromPowerColors());
		selfCreateEnergy.Add(energyData);
		if (shipUnitController.LoadEnergy(energyData))
		{
			SkillTextFlow();
		}
	}

	public void OnPowerLoadedAfterPreview(PowerData powerData)
	{
		if (!(powerData.shipUnitController != shipUnitController) && powerData.GetFromPowerColors().HasColor(PowerColor.Purple) && !selfCreateEnergy.Contains(powerData.from))
		{
			EnergyData energyData = new EnergyData(powerData.power, powerData.GetFromPowerColors());
			selfCreateEnergy.Add(energyData);
			shipUnitController.LoadEnergyPreview(energyData);
		}
	}
}
