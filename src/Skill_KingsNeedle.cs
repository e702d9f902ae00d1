/// <summary>
/// Deals args[0] damage to the opposite side at the end of any turn in which this unit did not
/// lose; num is reset in OnTurnCaculate and set in OnLose. In the meantime, OnPowerChange keeps
/// damagePreview up to date. The opposite controller reads damagePreview through its
/// staticDamagePreviews list: the list is joined in OnInitController and left in RemoveListener.
/// </summary>
public class Skill_KingsNeedle : ShipUnitSkill, ILose, ITurnCaculate, ITurnCaculateEnd, IPowerChange
{
	[CopyThis(null)]
	private DynamicValue<int> damagePreview = new DynamicValue<int>(0);

	private Skill_ReviveFinal reviveFinal;

	/// <summary>
	/// Caches the first Skill_ReviveFinal on this ship, or null if there is none; the preview uses
	/// it to check for remaining revives.
	/// </summary>
	public override void OnInitController(ShipUnitController shipUnitController)
	{
		base.OnInitController(shipUnitController);
		OppositeController().staticDamagePreviews.Add(damagePreview);
		CreateMaterial();
		reviveFinal = null;
		foreach (ShipUnitController unit in shipController.shipUnitControllers)
		{
			if (unit.skill is Skill_ReviveFinal)
			{
				reviveFinal = unit.skill as Skill_ReviveFinal;
				break;
			}
		}
	}

	public override void RemoveListener()
	{
		base.RemoveListener();
		if ((bool)OppositeController())
		{
			OppositeController().staticDamagePreviews.Remove(damagePreview);
		}
	}

	public void OnLose(DamageMaker damageMaker)
	{
		num.Value = 1;
	}

	public void OnPowerChange()
	{
		BattleResultInfo battleResultInfo = GetBattleResultInfo();
		// No preview change is made when there is no battle result yet.
		if (battleResultInfo == null)
		{
			return;
		}
		// If the enemy ship is previewed as dead and has no revives left, the preview is 0.
		if (HPBarPanel.IsDeadPreview(Singleton<BattleManager>.Instance().enemyShip) && (reviveFinal == null || reviveFinal.times.Value <= 0))
		{
			damagePreview.Value = 0;
		}
		else if (battleResultInfo != null)
		{
			// A positive result zeroes the preview, and any other result shows args[0]; for
			// example, a result of 0 with args[0] = 3 previews 3.
			if (battleResultInfo.result > 0)
			{
				damagePreview.Value = 0;
			}
			else
			{
				damagePreview.Value = args[0];
			}
		}
		else
		{
			damagePreview.Value = args[0];
		}
	}

	public void OnTurnCaculate()
	{
		num.Value = 0;
	}

	public void OnTurnCaculateEnd()
	{
		if (num.Value == 0)
		{
			// The damage goes from this ship to the opposite controller.
			new DamageMaker(OppositeController(), shipController, args[0]).Damage(true);
			SkillTextFlow();
		}
	}
}
