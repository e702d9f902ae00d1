/*
 * In round 2, every cannon on both ships gets a Buff_PowerRate with this event registered as a
 * source. Each clear-power hook removes that source again, and round 3 closes the event panel. The
 * range hook reports the same two cannon sets.
 */
using System;
using static Define;

/// <summary>
/// 第二回合双方全体威力×2
/// </summary>
public class BE_AllDouble : BattleEventSkill , IPlayerTurnPre, IRangeEffectUnit, IClearPower
{
    /// <summary>
    /// This runs on every clear-power hook, so cannons without the buff are skipped by the null
    /// check. Only this event is removed as a source from each buff.
    /// </summary>
    public void OnClearPower()
    {
        foreach (ShipUnitController suc in GetShipCannons())
        {
            Buff_PowerRate buff2 = suc.GetBuff<Buff_PowerRate>();
            if (buff2 != null)
            {
                buff2.RemoveSource(this);
            }
        }
        foreach (ShipUnitController suc in GetOppositeShipCannons())
        {
            Buff_PowerRate buff2 = suc.GetBuff<Buff_PowerRate>();
            if (buff2 != null)
            {
                buff2.RemoveSource(this);
            }
        }
    }

    public void OnPlayerTurnPre()
    {
        if (Singleton<BattleManager>.Instance().round == 2)
        {
            foreach (ShipUnitController suc in GetShipCannons())
            {
                suc.AddBuff<Buff_PowerRate>().AddSource(this);
            }

            foreach (ShipUnitController suc in GetOppositeShipCannons())
            {
                suc.AddBuff<Buff_PowerRate>().AddSource(this);
            }
            Blink();
        }
        else if (Singleton<BattleManager>.Instance().round == 3)
        {
            SetOver();
        }
    }

    public void OnRangeEffectUnit(Action<ShipUnitController> action)
    {
        foreach (ShipUnitController suc in GetShipCannons())
        {
            action(suc);
        }
        foreach (ShipUnitController suc in GetOppositeShipCannons())
        {
            action(suc);
        }
    }
}
