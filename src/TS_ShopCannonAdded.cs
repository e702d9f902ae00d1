/*
 * Listens to the buyPre event while the skill is active. Each shop unit bought whose data Type is
 * 1 gets two AddPowerAdded refits.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

public class TS_ShopCannonAdded : TreasureSkill
{
    public override void InitNormalSkill()
    {
        base.InitNormalSkill();

        Singleton<EventCenter>.Instance().AddEventListener<Item, ShopPrice, int>(EventName.buyPre,OnBuy);
    }

    public override void RemoveNormalSkill()
    {
        base.RemoveNormalSkill();

        
        Singleton<EventCenter>.Instance().RemoveEventListener<Item, ShopPrice, int>(EventName.buyPre, OnBuy);
    }

    public void OnBuy(Item item, ShopPrice shopPrice, int cost)
    {
        // The refit is added twice, so one purchase puts two entries into the unit's
        // slotRefitTypes list.
        if(item is ShopItemUnit && (item as ShopItemUnit).unitData.GetData().Type == 1)
        {
            (item as ShopItemUnit).unitData.slotRefitTypes.Add(SlotRefitType.AddPowerAdded);
            (item as ShopItemUnit).unitData.slotRefitTypes.Add(SlotRefitType.AddPowerAdded);
        }
    }
}
