/*
 * Adds one PowerAdded to every cannon when any cannon's added-power total is at or below args[0].
 * The check flag is cleared only in OnPlayerTurnInit, which sets it again if a low cannon exists.
 * OnPlayerTurnPre rescans and applies the bonus whenever the flag is set. OnPlayerTurnAfterOver
 * applies it only if the flag was still clear and a rescan now finds a low cannon.
 */
using System.Collections.Generic;
using UnityEngine;

public class Skill_TurnAddedLowerThan : ShipUnitSkill, IRangeEffectUnit, IPlayerTurnPre, IPlayerTurnInit, IPlayerTurnAfterOver
{
    bool check;
    public void OnPlayerTurnAfterOver()
    {
        if (check)
        {
            return;
        }
        foreach (var cannon in GetShipCannons())
        {
            // Example: args[0] of 2 with cannon totals of 3 and 1 sets the flag, so both cannons
            // gain 1.
            if (cannon.GetUnitPowerAddedTotal() <= args[0])
            {
                check = true;
                break;
            }
        }
        if (check)
        {
            foreach (var cannon in GetShipCannons())
            {
                cannon.LoadPower(new PowerData(PowerDataType.PowerAdded, 1));
            }
            SkillTextFlow();
        }
    }

    public void OnPlayerTurnInit()
    {
        check = false;
        foreach (var cannon in GetShipCannons())
        {
            if (cannon.GetUnitPowerAddedTotal() <= args[0])
            {
                check = true;
                break;
            }
        }
    }

    public void OnPlayerTurnPre()
    {
        foreach (var cannon in GetShipCannons())
        {
            if (cannon.GetUnitPowerAddedTotal() <= args[0])
            {
                check = true;
                break;
            }
        }
        if (check)
        {
            foreach (var cannon in GetShipCannons())
            {
                cannon.LoadPower(new PowerData(PowerDataType.PowerAdded, 1));
            }
            SkillTextFlow();
        }
    }

    public void OnRangeEffectUnit(System.Action<ShipUnitController> action)
    {
        List<ShipUnitController> cannons = GetShipCannons();
        foreach (var unit in cannons)
        {
            action(unit);
        }
    }
}
