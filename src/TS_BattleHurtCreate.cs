/// <summary>
/// Creates power the first time the own ship takes HP damage in a battle. num is set to 1 before
/// battle start and dropped to 0 after firing, so later hits do nothing. Previews gate on
/// numPreview the same way.
/// </summary>
public class TS_BattleHurtCreate : TreasureSkill, IBattleStartPreBefore, IHPDamaged {
    public void OnBattleStartPreBefore() {
        num.Value = 1;
    }

    public void OnHPDamaged(ShipData shipData, DynamicValue<int> value) {
        if (IsSameFlag(shipData)) {
            if (num.Value == 1) {
                CreatePower();
                num.Value = 0;
                Blink();
            }
        }
    }

    public void OnHPDamagedPreview(ShipData shipData, DynamicValue<int> value) {
        if (IsSameFlag(shipData)) {
            if (numPreview.Value == 1) {
                CreatePowerPreview();
                numPreview.Value = 0;
                BlinkPreview();
            }
        }
    }
}
