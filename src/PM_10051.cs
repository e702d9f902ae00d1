/*
 * Gives one pilot fixed opening and idle lines. Through IAdd it reacts to treasures 2304 and 5046.
 * A colorSlotListAdd_normal listener, with three generic arguments, is paired between
 * InitNormalSkill and RemoveNormalSkill.
 */
using UnityEngine;
using DG.Tweening;
using DG;

public class PM_10051 : PilotMono, IAdd
{
    protected override void OnInitSay()
    {
        Say("PilotMono/10051/Init_1", "PilotMono/10051/Init_2");
    }
    protected override void WaitNoInput()
    {
        Say("PilotMono/10051/Idle_1", "PilotMono/10051/Idle_2","PilotMono/10051/Idle_3");
    }

    public override void InitNormalSkill()
    {
        base.InitNormalSkill();
        Singleton<EventCenter>.Instance().AddEventListener<ShipData, int, int>(EventName.colorSlotListAdd_normal, OnAddColorSlot);
    }


    public override void RemoveNormalSkill()
    {
        base.RemoveNormalSkill();
        // The ShipData, int, int arguments must match the registration so the same listener is
        // removed.
        Singleton<EventCenter>.Instance().RemoveEventListener<ShipData, int, int>(EventName.colorSlotListAdd_normal, OnAddColorSlot);
    }
    public void OnAdd(ItemTreasure itemTreasure)
    {
        if (itemTreasure.treasureID == 2304 || itemTreasure.treasureID == 5046)
        {
            Say("PilotMono/10051/GetTreasure");
        }
    }
    public void OnAddColorSlot(ShipData shipData, int rare ,int times)
    {
        // The ship, rarity and times arguments are ignored, so every normal colour-slot addition
        // speaks.
        Say("PilotMono/10051/GetColorSlot_1" , "PilotMono/10051/GetColorSlot_2");
    }
}
