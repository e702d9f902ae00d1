/*
 * At the start of the player's turn in battle round 3, loads each cannon with an added power of
 * args[0] and also registers that power in the cannon's clearDatas list. The range effect covers
 * the same cannons.
 */
using System;

public class TS_3rdTurnAddedTemp : TreasureSkill,
        IPlayerTurnPre,
        IRangeEffectUnit
{
    public void OnPlayerTurnPre()
    {
        if (IsBattleRoundEqualTo(3))
        {
            foreach (ShipUnitController s in GetShipCannons())
            {
                PowerData powerData = new PowerData(PowerDataType.PowerAdded, args[0]);
                s.LoadPower(powerData);
                s.powerDataContainer.clearDatas.Add(powerData);
            }
            Blink();
        }
    }

    public void OnRangeEffectUnit(Action<ShipUnitController> action)
    {
        foreach (ShipUnitController s in GetShipCannons())
        {
            action.Invoke(s);
        }
    }
}
