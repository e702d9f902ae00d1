/*
 * At the end of battle start, gives Buff_SecretTreasure to one random ship unit that lacks it,
 * then hands every unit carrying the buff to range-effect callbacks, so the buff itself marks the
 * chosen units.
 */
using System;
using System.Linq;
using UnityEngine;
using Utils;

public class BE_ScrectTreasure : BattleEventSkill, IBattleStartEndAfter, IRangeEffectUnit
{
    public void OnBattleStartEndAfter()
    {
        var unit = GetShipUnits().Where(u => u.GetBuff<Buff_SecretTreasure>() == null).ToList().GetRandom("key_" + GetType().Name);

        if (unit != null)
        {
            unit.AddBuff<Buff_SecretTreasure>();
        }

        Blink();
    }

    public void OnRangeEffectUnit(Action<ShipUnitController> action)
    {
        foreach (var unit in GetShipUnits())
        {
            if (unit.GetBuff<Buff_SecretTreasure>() != null)
            {
                action(unit);
            }
        }
    }

}
