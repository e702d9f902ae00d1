/*
 * Listens for the addCoinPre event while the normal skill is active and answers each coin gain
 * with an extra gain of args[0], tallied in count. Any coin cost calls DisableTreasure on its
 * item.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
//增加金币（飞船）
public class TS_CoinExtra : TreasureSkill, ICostCoin
{
    static List<DynamicValue<int>> notTrigger = new List<DynamicValue<int>>();
    public override void InitNormalSkill()
    {
        base.InitNormalSkill();
        Singleton<EventCenter>.Instance().AddEventListener<DynamicValue<int>>(EventName.addCoinPre, OnAddCoin);
    }
    public override void RemoveNormalSkill()
    {
        base.RemoveNormalSkill();
        Singleton<EventCenter>.Instance().RemoveEventListener<DynamicValue<int>>(EventName.addCoinPre, OnAddCoin);
    }
    public void OnAddCoin(DynamicValue<int> addNum)
    {
        // The bonus value is put in notTrigger before AddCoin runs, so if that gain comes back
        // through addCoinPre it is skipped rather than spawning another bonus.
        if (notTrigger.Contains(addNum))
        {
            return;
        }
        DynamicValue<int> dynamicValue = new DynamicValue<int>(args[0]);
        notTrigger.Add(dynamicValue);
        Singleton<WantedManager>.Instance().wantedProcess.AddCoin(dynamicValue);
        count.Value = count.Value + args[0];
        Blink();
    }

    public void OnCostCoin(int costNum)
    {
        itemTreasure.DisableTreasure();
    }
}
