/*
 * Each power load into one of the own ship's center cannons adds args[0] of extra power to that
 * cannon, and the preview hook mirrors this with preview loads. The range hooks mark center
 * cannons as affected. They flag center cells that are empty or hold a support unit as error
 * cells.
 */
using System;

public class TS_CenteCannonLoadUp : TreasureSkill, IPowerLoaded , IRangeEffectUnit , IRangeEffectErrorCell {
    public void OnPowerLoaded(PowerData powerData) {
        if (!IsSameFlag(powerData.shipUnitController)) {
            return;
        }
        if (!IsCenter(powerData.shipUnitController)) {
            return;
        }
        // Loads into center units that are not cannons are ignored.
        if (powerData.shipUnitController.shipUnitTag != ShipUnitTag.Cannon) {
            return;
        }
        // This load goes to the container (powerToContainer) and does not raise OnPowerLoaded
        // again.
        powerData.shipUnitController.LoadPower(new PowerData(PowerDataType.PowerExtra, args[0]));
        Blink();
    }

    public void OnPowerLoadedPreview(PowerData powerData) {
        if (!IsSameFlag(powerData.shipUnitController)) {
            return;
        }
        if (!IsCenter(powerData.shipUnitController)) {
            return;
        }
        if (powerData.shipUnitController.shipUnitTag != ShipUnitTag.Cannon) {
            return;
        }
        powerData.shipUnitController.LoadPowerPreview(new PowerData(PowerDataType.PowerExtra, args[0]));
        BlinkPreview();
    }

    public void OnRangeEffectErrorCell(Action<ShipCell> action) {
        // A center cell whose unit is tagged neither Support nor Cannon falls in neither range.
        foreach (var item in GetShipCenterCell()) {
            if(item.shipUnitController == null) {
                action.Invoke(item);
            } else {
                if(item.shipUnitController.shipUnitTag == ShipUnitTag.Support) {
                    action.Invoke(item);
                }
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
}
