/*
 * Before battle start, puts unit args[0], with args[1], into a random empty cell of the player
 * ship through ReplaceUnit. With no empty cell nothing is placed. The range hook reports own units
 * whose id equals args[0].
 */
using System;
using Utils;
using static Define;

/// <summary>
/// 战斗开始在随机空格子装备指定装备
/// </summary>
public class BE_EquiptEmpty : BattleEventSkill , IBattleStartPre, IRangeEffectUnit
{
    public void OnBattleStartPre()
    {
        ShipCell sp = GetEmptyShipCells().GetRandom("key_" + this.GetType().Name);
        if (sp != null)
        {
            (shipController as PlayerShipController).ReplaceUnit(args[0], args[1], sp.coor, true);
            Blink();
        }
    }

    public void OnRangeEffectUnit(Action<ShipUnitController> action)
    {
        foreach(ShipUnitController suc in GetShipUnits())
        {
            if(suc.unitData.id == args[0])
            {
                action(suc);
            }
        }
    }
}
