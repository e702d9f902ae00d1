/*
 * When a same-flag unit overclocks, it loads one extra power into every ship cannon; the preview
 * path mirrors this. The range methods mark units whose skill implements IOverclock as sources,
 * and mark all cannons as targets only when at least one such unit exists.
 */
using Tool.Database;
using UnityEngine;
public class TS_OverclockAllCannonPowerUp : TreasureSkill, IOverclockListener, IRangeEffectUnit, IRangeEffectSelfUnit
{
    public void OnOverclockListner(ShipUnitController shipUnitController)
    {
        if (!IsSameFlag(shipUnitController)) return;

        foreach (var item in GetShipCannons())
        {
            item.LoadPower(new PowerData(PowerDataType.PowerExtra, 1));
        }
        // Blinks once after all cannons are loaded, even when there are no cannons.
        Blink();
    }

    public void OnOverclockListnerPreview(ShipUnitController shipUnitController)
    {
        if (!IsSameFlag(shipUnitController)) return;
        
        foreach (var item in GetShipCannons())
        {
            item.LoadPowerPreview(new PowerData(PowerDataType.PowerExtra, 1));
        }
        BlinkPreview();
    }

    public void OnRangeEffectSelfUnit(System.Action<ShipUnitController> action)
    {
        foreach (var item in GetShipUnits())
        {
            if (item.skill is IOverclock)
            {
                action(item);
            }    
        }
    }

    public void OnRangeEffectUnit(System.Action<ShipUnitController> action)
    {
        // Cannons are reported only if some unit can overclock; a ship without IOverclock units
        // highlights nothing.
        bool canwork = false;

        foreach(var item in GetShipUnits()) 
        {
            if (item.skill is IOverclock)
            {
                canwork = true;
                break;
            }     
        }

        if (canwork) 
        {
            foreach (var item in GetShipCannons())
            {
                action(item);
            }
        }
    }
}
