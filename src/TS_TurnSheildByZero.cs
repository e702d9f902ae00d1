/// <summary>
/// Grants 1 battle shield at each player turn and blinks.
/// </summary>
public class TS_TurnSheildByZero : TreasureSkill, IPlayerTurn
{
    public void OnPlayerTurn()
    {
        shipData.SetCurrentShield_Battle(1);
        Blink();
    }
}
