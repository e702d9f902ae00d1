/*
 * After battle start, loads one added power into each own cannon that has the most unit slots,
 * ties included, and blinks. The range preview picks the same cannons by the same count.
 */
using UnityEngine;
using System;
using UnityEngine.Events;

public class TS_StartSlotMostAdded : TreasureSkill, IBattleStartEndAfter, IRangeEffectUnit
{
    public void OnBattleStartEndAfter()
    {
        // Starting from 0, slot counts of 2, 3 and 3 give a maximum of 3, so both 3-slot cannons
        // are loaded; if every cannon has 0 slots, all of them match.
        int total = 0;
        foreach (var v in GetShipCannons())
        {
            if (v.unitSlots.Count > total)
            {
                total = v.unitSlots.Count;
            }
        }

        foreach (var v in GetShipCannons())
        {
            if (v.unitSlots.Count == total)
            {
                v.LoadPower(new PowerData(PowerDataType.PowerAdded, 1));
            }
        }

        Blink();
    }

    public void OnRangeEffectUnit(Action<ShipUnitController> action)
    {
        int total = 0;
        foreach (var v in GetShipCannons())
        {
            if (v.unitSlots.Count > total)
            {
                total = v.unitSlots.Count;
            }
        }

        foreach (var v in GetShipCannons())
        {
            if (v.unitSlots.Count == total)
            {
                action(v);
            }
        }
    }
}
