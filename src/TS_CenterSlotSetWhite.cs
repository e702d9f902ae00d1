/*
 * When battle start ends, calls SetRare(1) on every slot of each center unit and blinks. The range
 * hook marks only center units that have slots.
 */
using System;

public class TS_CenterSlotSetWhite : TreasureSkill, IBattleStartEnd, IRangeEffectUnit {
    public void OnBattleStartEnd() {
        foreach (var item in GetShipCenterUnit()) {
            foreach (var item1 in item.unitSlots) {
                item1.SetRare(1);
            }

        }
        Blink();
    }

    public void OnRangeEffectUnit(Action<ShipUnitController> action) {
        foreach (var item in GetShipCenterUnit()) {
            if (item.unitSlots.Count > 0) {
                action.Invoke(item);
            }
        }
    }
}
