/*
 * Boosts the next coin gain after its treasure is added, then disables the treasure. OnAdd arms
 * count. The addCoinPre listener, added and removed with the normal skill, scales the pending
 * amount once and resets count to 0.
 */
using UnityEngine;
using Tool.Database;
public class TS_NextCoinDouble : TreasureSkill,IAdd
{
    public void OnAdd(ItemTreasure itemTreasure)
    {
        if(itemTreasure == this.itemTreasure)
        {
            count.Value = 1;
        }
    }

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
        if (count.Value == 1)
        {
            count.Value--;

            // Adds the amount times args[0] on top of it: with args[0] 1 a gain of 5 becomes 10,
            // and with args[0] 2 it becomes 15.
            addNum.Value += (addNum.Value * args[0]);
            Blink();

            //袋子移除
            itemTreasure.DisableTreasure();
        }
    }
}
