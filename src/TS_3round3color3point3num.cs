/// <summary>
/// At the player's turn start in battle round 3, creates args[0] powers of 3, each carrying purple,
/// blue and white.
/// </summary>
public class TS_3round3color3point3num : TreasureSkill, IPlayerTurnPre
{
    public void OnPlayerTurnPre()
    {
        if (IsBattleRoundEqualTo(3))
        {
            for (int i = 0; i < args[0]; i++)
            {
                CreatePower(3, new PowerColors(PowerColor.Purple, PowerColor.Blue, PowerColor.White));
            }
            Blink();
        }
    }
}
