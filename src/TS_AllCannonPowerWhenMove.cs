/*
 * Each time this skill's own side moves its ship, every cannon gets args[0] of extra power and the
 * treasure blinks. The preview hook makes the same loads as previews, and the range hook marks all
 * cannons.
 */
using System;

public class TS_AllCannonPowerWhenMove : TreasureSkill, IMove, IRangeEffectUnit {

    public void OnMove(ShipController shipController, int y) {
        if (IsSameFlag(shipController)) {
            foreach (var item in GetShipCannons()) {
                item.LoadPower(new PowerData(PowerDataType.PowerExtra, args[0]));
            }
            Blink();
        }
    }

    public void OnMovePreview(ShipController shipController, int y) {
        if (IsSameFlag(shipController)) {
            foreach (var item in GetShipCannons()) {
                item.LoadPowerPreview(new PowerData(PowerDataType.PowerExtra, args[0]));
            }
            BlinkPreview();
        }
    }

    public void OnRangeEffectUnit(Action<ShipUnitController> action) {
        foreach (var item in GetShipCannons()) {
            action.Invoke(item);
        }
    }
}
