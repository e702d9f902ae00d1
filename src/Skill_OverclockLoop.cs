/*
 * Turns off the overclock effect of its Buff_Overclock, and each overclock lowers the Buff_Use
 * count by one, live or preview. Clicking loads an extra power of args[0] and fires the animator's
 * "Trigger" when an Animator was found.
 */
using UnityEngine;
public class Skill_OverclockLoop : ShipUnitSkill, IOverclock, IUse, IClick
{
	private Animator animator;

	public override void OnInitController(ShipUnitController shipUnitController)
	{
		base.OnInitController(shipUnitController);
		animator = FindModPartComponentByName<Animator>();
		GetBuff<Buff_Overclock>().SetHasNoOverclockEffect(true);
	}

	public void OnOverclock(PowerData powerData)
	{
		GetBuff<Buff_Use>().count.Value--;
		SkillTextFlow();
	}

	public void OnOverclockPreview(PowerData powerData)
	{
		GetBuff<Buff_Use>().countPreview.Value--;
	}

	public void OnClick()
	{
		shipUnitController.LoadPower(new PowerData(PowerDataType.PowerExtra, args[0]));
		if ((bool)animator)
		{
			animator.SetTrigger("Trigger");
		}
	}

	public void OnClickPreview()
	{
		shipUnitController.LoadPowerPreview(new PowerData(PowerDataType.PowerExtra, args[0]));
	}
}
