/*
 * After battle start, gives Buff_ShopLocation to units chosen by RandomValues with count args[0],
 * and passes every buffed unit to range effects. On battle clear it records whether any unit still
 * holds the buff. The succ flag is reset at each battle start and read at battle end, where it
 * adds extra event item 990 to the current wanted entry.
 */
using System;
using System.Linq;
using UnityEngine;
using Utils;

public class BE_ShopLocation : BattleEventSkill, IBattleStartEndAfter, IRangeEffectUnit, IBattleClear, IBattleEnd
{
    bool succ = false;
    public void OnBattleStartEndAfter()
    {
        succ = false;

        // Only units without the buff are candidates, so no unit is buffed twice; the random pick
        // is keyed by this class's name.
        var unit = GetShipUnits().Where(u => u.GetBuff<Buff_ShopLocation>() == null).ToList().RandomValues(args[0], "key_" + GetType().Name);
        if (unit.Count > 0)
        {
            foreach (var u in unit)
            {
                u.AddBuff<Buff_ShopLocation>();
            }
        }

        Blink();
    }

    public void OnRangeEffectUnit(Action<ShipUnitController> action)
    {
        foreach (var unit in GetShipUnits())
        {
            if (unit.GetBuff<Buff_ShopLocation>() != null)
            {
                action(unit);
            }
        }
    }

    public void OnBattleClear()
    {
        foreach (var unit in GetShipUnits())
        {
            if (unit.GetBuff<Buff_ShopLocation>() != null)
            {
                // One buffed unit is enough. If no unit holds the buff at clear, succ stays false
                // and OnBattleEnd adds nothing.
                succ = true;
                break;
            }
        }
        
    }

    public void OnBattleEnd()
    {
        if (succ && WantedManager.Instance().wantedProcess != null && WantedManager.Instance().wantedProcess.currentWanted != null)
        {
            WantedManager.Instance().wantedProcess.currentWanted.AddExtraEventItem(990);
        }
    }
}
