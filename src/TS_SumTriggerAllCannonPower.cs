/*
 * Whenever an own unit's ISum skill triggers, loads args[0] extra power into every own cannon and
 * blinks; the preview path loads preview power instead. The range preview shows ISum units as the
 * sources and all own cannons as the targets.
 */
using DG.Tweening;
using UnityEngine;
using System;
using UnityEngine.Events;

public class TS_SumTriggerAllCannonPower : TreasureSkill,
    IRangeEffectUnit,IRangeEffectSelfUnit,ISumTriggerListener
{
    public void OnRangeEffectSelfUnit(Action<ShipUnitController> action)
    {
        foreach(var v in GetShipUnits())
        {
            if (v.skill is ISum)
            {
                action(v);
            }
        }
    }

    public void OnRangeEffectUnit(Action<ShipUnitController> action)
    {
        foreach(var v in GetShipCannons())
        {
            action(v);
        }
    }

    public void OnSumTriggerListener(ShipUnitController shipUnitController, object source)
    {
        // Only the unit's flag is tested; the source argument plays no part.
        if (!IsSameFlag(shipUnitController))
        {
            return;
        }
        
        foreach(var v in GetShipCannons())
        {
            v.LoadPower(new PowerData(PowerDataType.PowerExtra, args[0]));
        }
        Blink();
    }

    public void OnSumTriggerListenerPreview(ShipUnitController shipUnitController, object source)
    {
        if (!IsSameFlag(shipUnitController))
        {
            return;
        }

        foreach (var v in GetShipCannons())
        {
            v.LoadPowerPreview(new PowerData(PowerDataType.PowerExtra, args[0]));
        }
        BlinkPreview();
    }
}
