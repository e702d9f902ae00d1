/// <summary>
/// Before each player turn, passes args[0] to BreakCount on the enemy ship's break system and
/// blinks.
/// </summary>
public class TA_RemoveBreak : TalentSkill, IPlayerTurnPre
{
	public void OnPlayerTurnPre()
	{
		Singleton<BattleManager>.Instance().enemyShip.breakSystem.BreakCount(args[0]);
		Blink();
	}
}
