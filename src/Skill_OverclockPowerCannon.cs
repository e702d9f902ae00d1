/// <summary>
/// Turns off the overclock effect of its Buff_Overclock. On each overclock it loads an added power
/// of args[0] into this unit, or preview power in preview.
/// </summary>
public class Skill_OverclockPowerCannon : ShipUnitSkill, IOverclock
{
	public override void OnInitController(ShipUnitController shipUnitController)
	{
		base.OnInitController(shipUnitController);
		GetBuff<Buff_Overclock>().SetHasNoOverclockEffect(true);
	}

	public void OnOverclock(PowerData powerData)
	{
		shipUnitController.LoadPower(new PowerData(PowerDataType.PowerAdded, args[0]));
		SkillTextFlow();
	}

	public void OnOverclockPreview(PowerData powerData)
	{
		shipUnitController.LoadPowerPreview(new PowerData(PowerDataType.PowerAdded, args[0]));
	}
}
