/// <summary>
/// Runs Handle on every coin add, cost or set, checking starCoin against args[0]. The first time
/// starCoin reaches args[0], it adds bounty event 220, marks the talent triggered, raises the
/// talent trigger event and blinks. Until then, count mirrors starCoin for display against
/// countLimit.
/// </summary>
public class TA_Process_TreasureChoice : TalentSkill, IAddCoin, ICostCoin, ISetCoin
{
	public override void InitNormalSkill()
	{
		base.InitNormalSkill();
		// The setCoin event is subscribed directly, so RemoveNormalSkill must unsubscribe it or
		// Handle keeps running after removal.
		Singleton<EventCenter>.Instance().AddEventListener(EventName.setCoin, OnSetCoin);
	}

	public override void RemoveNormalSkill()
	{
		base.RemoveNormalSkill();
		Singleton<EventCenter>.Instance().RemoveEventListener(EventName.setCoin, OnSetCoin);
	}

	public override void Init(ShipData shipData, Talent talent, Tool.Database.DataTalent dataTalent)
	{
		base.Init(shipData, talent, dataTalent);
		count.Value = Singleton<WantedManager>.Instance().wantedProcess.starCoin;
		countLimit.Value = args[0];
		SignProcessText();
		Handle();
	}

	public void OnAddCoin(int addNum)
	{
		Handle();
	}

	public void OnCostCoin(int costNum)
	{
		Handle();
	}

	private void Handle()
	{
		// Once talent.trigger is set, nothing here runs again, so count keeps its last value.
		if (!talent.trigger)
		{
			if (Singleton<WantedManager>.Instance().wantedProcess.starCoin >= args[0])
			{
				AddBountyEvent(220);
				talent.trigger = true;
				Singleton<EventCenter>.Instance().EventTrigger(EventName.talentTrigger + 50009.ToString());
				Blink();
			}
			count.Value = Singleton<WantedManager>.Instance().wantedProcess.starCoin;
		}
	}

	public void OnSetCoin()
	{
		Handle();
	}
}
