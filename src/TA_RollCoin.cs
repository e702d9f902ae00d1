/*
 * At battle end, sets coins to UtilsClass.RandomRange(1, num) with num 51, or 78 when the global
 * value is 1, then broadcasts the result.
 */
using Utils;

public class TA_RollCoin : TalentSkill, IBattleEnd
{
	public void OnBattleEnd()
	{
		int num = 51;
		if (GetTalentGlobalValue(dataTalent.ID) == 1)
		{
			num = 78;
		}
		int result = UtilsClass.RandomRange(1, num, "key_" + GetType().Name);
		Singleton<WantedManager>.Instance().wantedProcess.SetCoinWithListener(result);
		Singleton<EventCenter>.Instance().EventTrigger(EventName.talentTrigger + 50030.ToString(), result);
	}
}
