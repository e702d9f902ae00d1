/*
 * At battle start it adds args[0] slots to the overclock-capable units with the highest overclock
 * limit. OnBattleStart reuses OnRangeEffectUnit to choose targets. In battle that method keeps a
 * list of the units whose Buff_Overclock limits reach the current maximum; outside battle it
 * passes every IOverclock unit.
 */
using System.Collections.Generic;
using UnityEngine;
using Tool.Database;
/// <summary>
/// 最高超频值的火炮增加arg0个插槽
/// </summary>
public class TS_OverclockMoreSlot : TreasureSkill, IBattleStart, IRangeEffectUnit
{
    public void OnBattleStart()
    {
        OnRangeEffectUnit(new System.Action<ShipUnitController>((ShipUnitController unit) => {
            unit.AddSlotInBattle(args[0]);
        }));

        Blink();
    }


    public void OnRangeEffectUnit(System.Action<ShipUnitController> action)
    {
        var list = new List<ShipUnitController>();

        if (Singleton<BattleManager>.Instance().inBattle)
        {
            foreach (var item in GetShipUnits())
            {
                if (item.skill is IOverclock)
                {
                    // The first overclock unit seeds the list without any comparison.
                    if (list.Count == 0)
                    {
                        list.Add(item);
                        continue;
                    }
                    else
                    {
                        var limits = new List<int>();
                        var max = 0;
                        // The maximum is recomputed from list[0]'s limits for each later unit; if
                        // list[0] has no buff, that candidate is skipped.
                        var buff = list[0].GetBuff<Buff_Overclock>();
                        if (buff == null)
                        {
                            continue;
                        }
                        buff.GetLimits(ref limits);

                        foreach (var limit in limits)
                        {
                            // Starting from 0, this keeps the largest limit, so negative limits
                            // never set the maximum.
                            if (max <= limit)
                            {
                                max = limit;
                            }
                        }

                        var limits2 = new List<int>();
                        item.GetBuff<Buff_Overclock>().GetLimits(ref limits2);
                        foreach (var limit in limits2)
                        {
                            // A higher limit replaces the list and an equal one joins it. For
                            // example, with A at limit 3 then B at 5, only B remains; a later unit
                            // with 5 joins B.
                            if (limit > max)
                            {
                                list.Clear();
                                list.Add(item);
                                max = limit;
                            }
                            else if (limit == max && !list.Contains(item))
                            {
                                list.Add(item);
                            }
                        }
                    }


                }
            }
        }
        else
        {
            foreach (var item in GetShipUnits())
            {
                if (item.skill is IOverclock)
                {
                    action(item);
                }
            }
            // Returns here because every unit has already been passed to action, so the shared
            // loop below must not run again.
            return;
        }

        if (list.Count > 0)
        {
            foreach (var item in list)
            {
                { action(item); }
            }
        }

    }
}
