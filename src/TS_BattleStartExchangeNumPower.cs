/// <summary>
/// At battle start, creates purple power equal to the ship's maxExchange and blinks.
/// </summary>
public class TS_BattleStartExchangeNumPower : TreasureSkill, IBattleStart {
    public void OnBattleStart() {
        CreatePower(shipController.shipData.maxExchange, PowerColor.Purple);
        Blink();
    }

}
