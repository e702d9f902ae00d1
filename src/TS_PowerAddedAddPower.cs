/*
 * Whenever power is added to a same-flag unit, it loads that same amount again as extra power, so
 * an add of 2 gives 2 more. The preview path mirrors this, and the range method marks every ship
 * cannon.
 */
using UnityEngine;
using Tool.Database;
public class TS_PowerAddedAddPower : TreasureSkill,IPowerAddedAdd, IRangeEffectUnit
{
    public void OnPowerAddedAdd(PowerData powerData, int add)
    {
        if (!IsSameFlag(powerData.shipUnitController)) return;

        // Zero and negative adds are ignored, so reductions are not repeated.
        if(add > 0)
        {
            powerData.shipUnitController.LoadPower(new PowerData(PowerDataType.PowerExtra, add));
            Blink();
        }
    }

    public void OnPowerAddedAddPreview(PowerData powerData, int add)
    {
        if (!IsSameFlag(powerData.shipUnitController)) return;

        if (add > 0)
        {
            powerData.shipUnitController.LoadPowerPreview(new PowerData(PowerDataType.PowerExtra, add));
            BlinkPreview();
        }
    }

    public void OnRangeEffectUnit(System.Action<ShipUnitController> action)
    {
        foreach (var item in GetShipCannons())
        {
            action(item);
        }
    }
}
