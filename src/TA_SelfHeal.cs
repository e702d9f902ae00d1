/// <summary>
/// At each battle end, calls SetHP_Normal on this ship with args[0] and blinks.
/// </summary>
public class TA_SelfHeal : TalentSkill, IBattleEnd
{
	public void OnBattleEnd()
	{
		shipData.SetHP_Normal(args[0]);
		Blink();
	}
}
