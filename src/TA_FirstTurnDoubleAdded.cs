/// <summary>
/// On the first round only, after the player's turn, every cannon with a nonzero added-power total
/// has that same total loaded again as PowerAdded, and then the talent blinks.
/// </summary>
public class TA_FirstTurnDoubleAdded : TalentSkill, IPlayerTurnAfter
{
    public void OnPlayerTurnAfter()
    {
        if (Singleton<BattleManager>.Instance().round != 1)
        {
            return;
        }
        var cannons = GetShipCannons();
        foreach (var item in cannons)
        {
            var bonus = item.GetUnitPowerAddedTotal();
            if (bonus != 0)
            {
                item.LoadPower(new PowerData(PowerDataType.PowerAdded, bonus), false);
            }
        }
        Blink();
    }
}
