/// <summary>
/// At battle start, only cannons whose unit id is 11001 receive args[0] of added power.
/// </summary>
public class TS_BasicCannonPowerUp : TreasureSkill, IBattleStart {
    public void OnBattleStart() {
        foreach (var item in GetShipCannons()) {
            if (item.unitData.id == 11001) {
                item.LoadPower(new PowerData(PowerDataType.PowerAdded, args[0]));
            }
        }
    }
}
