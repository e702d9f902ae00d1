/// <summary>
/// When the equal listener fires for a line result, every cannon on the player line gets args[0] of
/// added power.
/// </summary>
public class TS_Balance : TreasureSkill, IEqualListener {
    public void OnEqualListener(BattleResultInfo battleResultInfo) {
        foreach (var item in GetShipCannonsByLine(battleResultInfo.playerLine)) {
            item.LoadPower(new PowerData(PowerDataType.PowerAdded, args[0]));
        }
        Blink();
    }
}
