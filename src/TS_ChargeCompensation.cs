/*
 * Whenever the charge trigger listener fires for one of the own side's units, creates args[0] blue
 * power, or preview power in the preview hook. The range hook marks units whose skill is ICharge.
 */
using System;

public class TS_ChargeCompensation : TreasureSkill, IChargeTriggerListener , IRangeEffectUnit {

    public void OnChargeTriggerListener(ShipUnitController shipUnitController) {
        if (IsSameFlag(shipUnitController)) {
            CreatePower(args[0], PowerColor.Blue);
            Blink();
        }
    }

    public void OnChargeTriggerListenerPreview(ShipUnitController shipUnitController) {
        if (IsSameFlag(shipUnitController)) {
            CreatePowerPreview(args[0], PowerColor.Blue);
            BlinkPreview();
        }
    }
    public void OnRangeEffectUnit(Action<ShipUnitController> action) {
        foreach (var item in GetShipUnits()) {
            if (item.skill is ICharge) {
                action.Invoke(item);
            }
        }
    }
}
