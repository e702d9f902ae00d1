/// <summary>
/// Counts player-turn starts and creates one power when the count reaches args[0], then restarts
/// from zero; with args[0] of 3, power comes on turns 3, 6 and 9.
/// </summary>
public class TS_ThreeTurnCore : TreasureSkill, IPlayerTurnInit
{
    public void OnPlayerTurnInit()
    {
        count.Value++;
        if (count.Value == args[0])
        {
            count.Value = 0;
            CreatePower();
            Blink();
        }
    }
}
