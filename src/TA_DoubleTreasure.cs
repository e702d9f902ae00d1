/*
 * Duplicates the first treasure added. The first OnAdd while talent.trigger is clear sets the flag
 * and adds one more copy of the same treasure data. Later additions are left alone. Until that
 * happens, event 1720 is kept out of the wanted event pool: before each process init, and also
 * right away when the skill starts mid-run.
 */
using UnityEngine;
using UnityEngine.Events;

public class TA_DoubleTreasure : TalentSkill, IAdd, IProcessInitedPre
{
    public void OnAdd(ItemTreasure itemTreasure)
    {
        if (talent.trigger)
        {
            return;
        }
        // The flag is set before AddTreasure, so if the extra copy reaches OnAdd again it returns
        // early instead of adding another.
        talent.trigger = true;
        Singleton<ItemManager>.Instance().AddTreasure(itemTreasure.dataTreasure, 1);
        Blink();
    }

    public override void InitNormalSkill()
    {
        base.InitNormalSkill();
        Singleton<EventCenter>.Instance().AddEventListener(EventName.processInitedPre, OnProcessInitedPre);
        // Once the copy has been given, the event is no longer removed when the skill starts
        // mid-run.
        if (Singleton<WantedManager>.Instance().wantedProcess.inited && !talent.trigger)
        {
            Singleton<WantedManager>.Instance().wantedProcess.eventPool.Remove(1720);
        }
    }

    public override void RemoveNormalSkill()
    {
        base.RemoveNormalSkill();
        Singleton<EventCenter>.Instance().RemoveEventListener(EventName.processInitedPre, OnProcessInitedPre);
    }

    public void OnProcessInitedPre()
    {
        Singleton<WantedManager>.Instance().wantedProcess.eventPool.Remove(1720);
    }
}
