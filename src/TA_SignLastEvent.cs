/// <summary>
/// Stores the id of each started event group in eventValuesGlobal under the talent id as a string
/// key, overwriting the previous one. On process init it adds bounty event args[0].
/// </summary>
public class TA_SignLastEvent : TalentSkill, IProcessInited, IEventStart
{
	public void OnEventStart(EventGroupItem eventGroupItem)
	{
		int id = eventGroupItem.id;
		string key = talent.id.ToString();
		if (Define.defineValue.eventValuesGlobal.ContainsKey(key))
		{
			Define.defineValue.eventValuesGlobal[key] = id;
		}
		else
		{
			Define.defineValue.eventValuesGlobal.Add(key, id);
		}
	}

	public void OnProcessInited()
	{
		Singleton<WantedManager>.Instance().wantedProcess.AddBountyEvent(args[0]);
	}
}
