/*
 * Places a unit like the battle-start version, but on the turn-pre hook of round args[0]. args[1]
 * is the unit id and args[2] is the second ReplaceUnit argument, and the range hook reports units
 * with id args[1].
 */
using System;
using Utils;
using static Define;

public class BE_EquiptEmptyRound : BattleEventSkill , IPlayerTurnPre, IRangeEffectUnit
{
    public void OnPlayerTurnPre()
    {
        if (Singleton<BattleManager>.Instance().round != args[0]) return;

        ShipCell sp = GetEmptyShipCells().GetRandom("key_" + this.GetType().Name);
        if(sp != null)
        {
            (shipController as PlayerShipController).ReplaceUnit(args[1], args[2], sp.coor, true);
            Blink();
        }
    }

    public void OnRangeEffectUnit(Action<ShipUnitController> action)
    {
        foreach (ShipUnitController suc in GetShipUnits())
        {
            if (suc.unitData.id == args[1])
            {
                action(suc);
            }
        }
    }
}
