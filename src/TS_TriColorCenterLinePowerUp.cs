/*
 * When a same-side unit fires a tri-color trigger, loads args[0] extra power into each cannon in
 * grid row 1. The preview path uses LoadPowerPreview and BlinkPreview instead. The highlight is
 * split: the self-unit hook marks units whose skill implements ITriColor, and the unit hook marks
 * the row-1 cannons.
 */
using UnityEngine;

public class TS_TriColorCenterLinePowerUp : TreasureSkill, ITriColorTriggerListener, IRangeEffectUnit, IRangeEffectSelfUnit
{
    public void OnRangeEffectSelfUnit(System.Action<ShipUnitController> action)
    {
        foreach (var unit in GetShipUnits())
        {
            if (unit.skill is ITriColor)
            {
                action.Invoke(unit);
            }
        }
    }

    public void OnRangeEffectUnit(System.Action<ShipUnitController> action)
    {
        // Row index 1 matches the row used by both trigger handlers, so the highlighted cannons
        // are the ones that gain power.
        foreach (var unit in GetShipCannonsByLine(1))
        {
            action.Invoke(unit);
        }
    }

    public void OnTriColorTriggerListener(ShipUnitController shipUnitController)
    {
        if (!IsSameFlag(shipUnitController))
            return;

        foreach (var unit in GetShipCannonsByLine(1))
        {
            unit.LoadPower(new PowerData(PowerDataType.PowerExtra, args[0]), false);
        }
        Blink();
    }

    public void OnTriColorTriggerListenerPreview(ShipUnitController shipUnitController)
    {
        if (!IsSameFlag(shipUnitController))
            return;

        foreach (var unit in GetShipCannonsByLine(1))
        {
            unit.LoadPowerPreview(new PowerData(PowerDataType.PowerExtra, args[0]));
        }
        BlinkPreview();
    }
}
