/*
 * At battle start, each center cannon gets args[0] of added power. The range hooks mark center
 * cannons and flag every other center cell, empty or holding a non-cannon, as an error.
 */
using System;

public class TS_CenterAdded : TreasureSkill, IBattleStart, IRangeEffectUnit , IRangeEffectErrorCell {
    public void OnBattleStart() {
        foreach (var item in GetShipCenterUnit()) {
            if (item.shipUnitTag == ShipUnitTag.Cannon) {
                item.LoadPower(new PowerData(PowerDataType.PowerAdded, args[0]));
                // Blink sits inside the loop, so it runs once per center cannon and not at all
                // without one.
                Blink();
            }
        }
    }


    public void OnRangeEffectUnit(Action<ShipUnitController> action) {
        foreach (var item in GetShipCenterUnit()) {
            if (item.shipUnitTag == ShipUnitTag.Cannon) {
                action.Invoke(item);
            }
        }
    }


    public void OnRangeEffectErrorCell(Action<ShipCell> action) {
        foreach (var item in GetShipCenterCell()) {
            if (item.shipUnitController == null) {
                action.Invoke(item);
            } else {
                if (item.shipUnitController.shipUnitTag != ShipUnitTag.Cannon) {
                    action.Invoke(item);
                }
            }
        }
    }
}
