/// <summary>
/// At the player's turn start in battle round 2, calls SetMove_Battle(1) on the player ship and
/// blinks.
/// </summary>
public class TS_AddMoveBattleBegin : TreasureSkill, IPlayerTurnPre
{
    public void OnPlayerTurnPre()
    {
        if (IsBattleRoundEqualTo(2))
        {
            Singleton<ShipDatasManager>.Instance().currentPlayerShipData.SetMove_Battle(1);
            Blink();
        }
    }
}
