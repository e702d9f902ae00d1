/// <summary>
/// Every power load on this unit adds one extra power.
/// </summary>
public class Skill_NoLoadLimit : ShipUnitSkill, IPowerLoaded
{
	public void OnPowerLoaded(PowerData powerData)
	{
		if (!(powerData.shipUnitController != shipUnitController))
		{
			// Extra power loaded here goes to the container (powerToContainer), not back to this
			// handler.
			shipUnitController.LoadPower(new PowerData(PowerDataType.PowerExtra, 1));
			SkillTextFlow();
		}
	}

	public void OnPowerLoadedPreview(PowerData powerData)
	{
		if (!(powerData.shipUnitController != shipUnitController))
		{
			shipUnitController.LoadPowerPreview(new PowerData(PowerDataType.PowerExtra, 1));
		}
	}
}
