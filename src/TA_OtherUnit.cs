/// <summary>
/// At battle end against an Elite enemy, adds bounty event 540 to the wanted process and blinks.
/// </summary>
public class TA_OtherUnit : TalentSkill, IBattleEnd
{
	public void OnBattleEnd()
	{
		if (Singleton<BattleManager>.Instance().enemyType == EnemyType.Elite)
		{
			Singleton<WantedManager>.Instance().wantedProcess.AddBountyEvent(540);
			Blink();
		}
	}
}
