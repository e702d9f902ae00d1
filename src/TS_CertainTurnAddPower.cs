/*
 * Before the player's turn in the round equal to args[0], every cannon gets args[1] of extra
 * power; the range hook marks all cannons.
 */
using System;

public class TS_CertainTurnAddPower : TreasureSkill, IPlayerTurnPre, IRangeEffectUnit {
    public void OnPlayerTurnPre() {
        if (IsBattleRoundEqualTo(args[0])) {
            foreach (var item in GetShipCannons()) {
                item.LoadPower(new PowerData(PowerDataType.PowerExtra, args[1]));
            }
            Blink();
        }
    }


    public void OnRangeEffectUnit(Action<ShipUnitController> action) {
        foreach (var item in GetShipCannons()) {
            action.Invoke(item);
        }
    }
}
