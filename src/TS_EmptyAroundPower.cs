/*
 * At the start of each player turn, loads an extra args[0] into every own cannon that has at least
 * one empty cell around it. Blink fires even if no cannon qualifies.
 */
using System;
public class TS_EmptyAroundPower : TreasureSkill, IPlayerTurnPre, IRangeEffectUnit
{
    public void OnPlayerTurnPre()
    {
        OnRangeEffectUnit((unit) =>
        {
            unit.LoadPower(new PowerData(PowerDataType.PowerExtra, args[0]), false);
        });
        Blink();
    }

    public void OnRangeEffectUnit(Action<ShipUnitController> action)
    {
        foreach (var item in GetShipCannons())
        {
            if (GetAroundEmptyCellsByTarget(item) > 0)
            {
                action(item);
            }
        }
    }
}
