/*
 * At battle start, fires the use buff of every own unit whose skill implements IUse but not
 * ITwoStepUse, and marks each buff as used once. Buffs are grouped by sameTimeOrder, and groups
 * run from the lowest order up. Inside a group, buffs run from the smallest countLimit up. The
 * range preview marks the same units.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

public class TS_StartUseCDClear : TreasureSkill,
    IBattleStart,IRangeEffectUnit
{
    public void OnBattleStart()
    {
        List<Buff_Use> buffs = new List<Buff_Use>();
        foreach(var v in GetShipUnits())
        {
            if(v.skill is IUse && (!(v.skill is ITwoStepUse)))
            {
                var use = v.GetBuff<Buff_Use>();
                buffs.Add(use);
            }
        }

        // The dictionary holds each order's buffs and sortOrders keeps each distinct order once,
        // so sorting sortOrders fixes the group sequence.
        Dictionary<int, List<Buff_Use>> dictionary = new Dictionary<int, List<Buff_Use>>();
        List<int> sortOrders = new List<int>();
        foreach (var v in buffs)
        {
            if (!dictionary.ContainsKey(v.sameTimeOrder))
            {
                dictionary.Add(v.sameTimeOrder, new List<Buff_Use> { v });
            }
            else
            {
                dictionary[v.sameTimeOrder].Add(v);
            }
            if (!sortOrders.Contains(v.sameTimeOrder))
            {
                sortOrders.Add(v.sameTimeOrder);
            }
        }

        sortOrders.Sort();
        for(int sortOrder = 0; sortOrder < sortOrders.Count; sortOrder++)
        {
            // List.Sort is unstable, so buffs with equal countLimit have no fixed order among
            // themselves.
            dictionary[sortOrders[sortOrder]].Sort((Buff_Use buff, Buff_Use target) => {
                return buff.countLimit.Value.CompareTo(target.countLimit.Value);
            });
            foreach (var v in dictionary[sortOrders[sortOrder]])
            {
                v.OnTrigger();
                // After triggering, a buff not yet marked once is set to once with num 1; a buff
                // already marked is left as it is.
                if (!v.once.Value)
                {
                    v.once.Value = true;
                    v.num.Value = 1;
                }
            }
        }

        Blink();
    }

    public void OnRangeEffectUnit(System.Action<ShipUnitController> action)
    {
        foreach (var v in GetShipUnits())
        {
            if (v.skill is IUse && (!(v.skill is ITwoStepUse)))
            {
                action(v);
            }
        }
    }
}
