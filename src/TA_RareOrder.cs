/// <summary>
/// Turns off removeFromUnitAndTreasurePool after process init. Through the randomTypesRares event,
/// it rewrites the three rare values so only the one for the current big phase is 1.
/// </summary>
public class TA_RareOrder : TalentSkill, IProcessInitedAfter
{
	public void OnProcessInitedAfter()
	{
		Define.defineValue.removeFromUnitAndTreasurePool = false;
	}

	public override void InitNormalSkill()
	{
		base.InitNormalSkill();
		Singleton<EventCenter>.Instance().AddEventListener<DynamicValue<int>, DynamicValue<int>, DynamicValue<int>>(EventName.randomTypesRares, OnRandomTypesRares);
	}

	public override void RemoveNormalSkill()
	{
		base.RemoveNormalSkill();
		Singleton<EventCenter>.Instance().RemoveEventListener<DynamicValue<int>, DynamicValue<int>, DynamicValue<int>>(EventName.randomTypesRares, OnRandomTypesRares);
	}

	/// <summary>
	/// The values are edited in place by the caller's event; e.g. at big phase 1 they become 0, 1,
	/// 0. An uninited process, or any phase other than 0 to 2, leaves them as given.
	/// </summary>
	private void OnRandomTypesRares(DynamicValue<int> rare_0, DynamicValue<int> rare_1, DynamicValue<int> rare_2)
	{
		if (Singleton<WantedManager>.Instance().wantedProcess.inited)
		{
			if (Singleton<WantedManager>.Instance().wantedProcess.wantedPhases.currentBigPhase == 0)
			{
				rare_0.Value = 1;
				rare_1.Value = 0;
				rare_2.Value = 0;
			}
			else if (Singleton<WantedManager>.Instance().wantedProcess.wantedPhases.currentBigPhase == 1)
			{
				rare_0.Value = 0;
				rare_1.Value = 1;
				rare_2.Value = 0;
			}
			else if (Singleton<WantedManager>.Instance().wantedProcess.wantedPhases.currentBigPhase == 2)
			{
				rare_0.Value = 0;
				rare_1.Value = 0;
				rare_2.Value = 1;
			}
		}
	}
}
