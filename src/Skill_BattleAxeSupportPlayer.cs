/*
 * After player-turn-pre, loads PowerAdded of args[0] into every cannon on this ship and every
 * cannon on the opposite ship.
 */
using System;

public class Skill_BattleAxeSupportPlayer : ShipUnitSkill,IPlayerTurnPreAfter,IRangeEffectUnit
{
    public void OnPlayerTurnPreAfter()
    {
        foreach (var unit in GetShipCannons())
        {
            unit.LoadPower(new PowerData(PowerDataType.PowerAdded, args[0]), false);
        }

        foreach (var unit in OppositeShipCannons())
        {
            unit.LoadPower(new PowerData(PowerDataType.PowerAdded, args[0]), false);
        }
        SkillTextFlow();
    }

    public void OnRangeEffectUnit(Action<ShipUnitController> action)
    {
        // The opposite ship can be missing, so the range checks for it before listing its cannons.
        // This ship's own cannons are always listed.
        if(OppositeShip() != null)
        {
            foreach (var unit in OppositeShip().shipData.GetShipCannons())
            {
                action.Invoke(unit);
            }
        }

        foreach (var unit in GetShipCannons())
        {
            action.Invoke(unit);
        }
    }
}
