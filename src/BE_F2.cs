/*
 * On each turn-pre hook, links one random own unit that has slots and no Buff_Link yet. The list
 * is cleared first so no units carry over from earlier turns, and once every such unit is linked
 * nothing happens.
 */
using System.Collections.Generic;
using Utils;
using static Define;

/// <summary>
/// 每回合随机一个物体获得链条
/// </summary>
public class BE_F2 : BattleEventSkill , IPlayerTurnPre
{
    List<ShipUnitController> list = new List<ShipUnitController>();

    public void OnPlayerTurnPre()
    {
        list.Clear();
        foreach (ShipUnitController suc in GetShipUnits())
        {
            if (suc.unitSlots.Count > 0 && suc.GetBuff<Buff_Link>() == null)
            {
                list.Add(suc);
            }
        }

        if (list.Count > 0)
        {
            ShipUnitController suc = list.GetRandom("key_" + this.GetType().Name);
            suc.AddBuff<Buff_Link>();

            Blink();
        }
    }
}
