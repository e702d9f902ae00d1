/// <summary>
/// Uses the same num flag as the other King skills (reset in OnTurnCaculate, set to 1 in OnLose).
/// If the turn ends with no loss, every hand power is destroyed through PowerManager.
/// </summary>
public class Skill_KingsCurseBook : ShipUnitSkill, ILose, ITurnCaculate, ITurnCaculateEnd
{
	public override void OnInitController(ShipUnitController shipUnitController)
	{
		base.OnInitController(shipUnitController);
		CreateMaterial();
	}

	public void OnLose(DamageMaker damageMaker)
	{
		num.Value = 1;
	}

	public void OnTurnCaculate()
	{
		num.Value = 0;
	}

	public void OnTurnCaculateEnd()
	{
		if (num.Value == 0)
		{
			Singleton<PowerManager>.Instance().DestroyHandPowers();
			SkillTextFlow();
		}
	}
}
