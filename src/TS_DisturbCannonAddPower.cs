/*
 * When an own-side cannon is disturbed, loads an extra power of args[0] into it, in real play or
 * preview. OnRangeEffectUnit reports every own cannon as the range.
 */
using System;
//破损改造件+1
public class TS_DisturbCannonAddPower : TreasureSkill, IDisturbUnit, IRangeEffectUnit
{
    public void OnDisturbUnit(ShipUnitController target)
    {
        // Other sides and non-cannon units return before any load, so Blink fires only when a
        // bonus is actually given.
        if (!IsSameFlag(target))
        {
            return;
        }
        if (target.shipUnitTag != ShipUnitTag.Cannon)
        {
            return;
        }
        target.LoadPower(new PowerData(PowerDataType.PowerExtra, args[0]), false);
        Blink();
    }

    public void OnDisturbUnitPreview(ShipUnitController target)
    {
        if (!IsSameFlag(target))
        {
            return;
        }
        if (target.shipUnitTag != ShipUnitTag.Cannon)
        {
            return;
        }
        target.LoadPowerPreview(new PowerData(PowerDataType.PowerExtra, args[0]));
        BlinkPreview();
    }

    public void OnRangeEffectUnit(Action<ShipUnitController> action)
    {
        foreach (var item in GetShipCannons())
        {
            action(item);
        }
    }
}
