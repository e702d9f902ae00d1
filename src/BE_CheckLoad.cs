/*
 * After battle start, gives Buff_CheckLoad to one random own unit, and the range hook then reports
 * every own unit carrying that buff. From the turn-init hook of round 4 onward, the event panel is
 * closed.
 */
using System;
using System.Collections.Generic;
using Utils;
using static Define;

/// <summary>
/// 开局随机一个物体获得检查装填，3回合后取消
/// </summary>
public class BE_CheckLoad : BattleEventSkill , IBattleStartEndAfter, IRangeEffectUnit, IPlayerTurnInit
{
    public void OnBattleStartEndAfter()
    {
        //先出有装备的，没有再出没有装备的
        List<ShipUnitController> sucList = new List<ShipUnitController>();
        // Units with at least one slot are preferred. Only when none have slots does the pool fall
        // back to every unit, and with no units at all nothing is buffed.
        foreach (ShipUnitController suc in GetShipUnits())
        {
            if (suc.unitSlots.Count > 0)
            {
                sucList.Add(suc);
            }
        }

        if (sucList.Count == 0)
        {
            foreach(ShipUnitController suc in GetShipUnits())
            {
                sucList.Add(suc);
            }
        }

        if (sucList.Count == 0) return;

        ShipUnitController targetUnit = sucList.GetRandom("key_" + this.GetType().Name);
        if (targetUnit != null)
            targetUnit.AddBuff<Buff_CheckLoad>();
        Blink();
    }

    public void OnPlayerTurnInit()
    {
        //3回合后结束
        if (Singleton<BattleManager>.Instance().round > 3)
        {
            SetOver();
        }
    }

    public void OnRangeEffectUnit(Action<ShipUnitController> action)
    {
        foreach (ShipUnitController suc in GetShipUnits())
        {
            if(suc.GetBuff<Buff_CheckLoad>() != null)
            {
                action(suc);
            }
        }
    }
}
