/// <summary>
/// Runs after a power from a power controller is loaded into a unit of the other flag. Each unit
/// around that target that has at least one slot then gets 1 purple energy. The preview method
/// checks the same conditions and uses LoadEnergyPreview without showing skill text.
/// </summary>
public class Skill_LoadAroundEnemy : ShipUnitSkill, IPowerLoadedAfter
{
	public void OnPowerLoadedAfter(PowerData powerData)
	{
		if (IsSameFlag(powerData.shipUnitController) || powerData.from == null || !powerData.from.powerController)
		{
			return;
		}
		foreach (ShipUnitController targetAroundUnit in GetTargetAroundUnits(powerData.shipUnitController, ShipUnitTag.NoLimit))
		{
			if (targetAroundUnit.unitSlots.Count > 0)
			{
				targetAroundUnit.LoadEnergy(new EnergyData(1, PowerColor.Purple));
			}
		}
		SkillTextFlow();
	}

	public void OnPowerLoadedAfterPreview(PowerData powerData)
	{
		if (IsSameFlag(powerData.shipUnitController) || powerData.from == null || !powerData.from.powerController)
		{
			return;
		}
		foreach (ShipUnitController targetAroundUnit in GetTargetAroundUnits(powerData.shipUnitController, ShipUnitTag.NoLimit))
		{
			if (targetAroundUnit.unitSlots.Count > 0)
			{
				targetAroundUnit.LoadEnergyPreview(new EnergyData(1, PowerColor.Purple));
			}
		}
	}
}
