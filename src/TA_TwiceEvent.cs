/*
 * Raises the global event trigger limit by one and marks event buttons whose events still have
 * uses left. OnProcessInited increments the global limit and, when a current wanted event group
 * exists, the times of each of its events. Refresh, fired on refreshDays, toggles each button's
 * times mark.
 */
using UnityEngine;
using Utils;

public class TA_TwiceEvent : TalentSkill, IProcessInited
{
    public override void InitNormalSkill()
    {
        base.InitNormalSkill();
        Singleton<EventCenter>.Instance().AddEventListener<VacationButtonPanel, EventGroupItem>(EventName.refreshDays, Refresh);
    }

    public override void RemoveNormalSkill()
    {
        base.RemoveNormalSkill();
        Singleton<EventCenter>.Instance().RemoveEventListener<VacationButtonPanel, EventGroupItem>(EventName.refreshDays, Refresh);
    }

    private void Refresh(VacationButtonPanel b, EventGroupItem e)
    {
        // Example: with a limit of 2, an event with times 1 shows the mark and one with times 2
        // hides it. Times above the limit leave the mark unchanged.
        if (Define.defineValue.eventTriggerTimes == e.times)
        {
            b.timesMark.SetActive(false);
        }
        else if (Define.defineValue.eventTriggerTimes > e.times)
        {
            b.timesMark.SetActive(true);
        }
    }

    public void OnProcessInited()
    {
        Define.defineValue.eventTriggerTimes += 1;
        // Each link of the chain is checked in turn, and the global limit has already been raised
        // when any of them is null.
        if (Singleton<WantedManager>.Instance().wantedProcess == null)
        {
            return;
        }
        if (Singleton<WantedManager>.Instance().wantedProcess.currentWanted == null)
        {
            return;
        }
        if (Singleton<WantedManager>.Instance().wantedProcess.currentWanted.eventGroup == null)
        {
            return;
        }
        if (Singleton<WantedManager>.Instance().wantedProcess.currentWanted.eventGroup.events == null)
        {
            return;
        }

        foreach (var e in Singleton<WantedManager>.Instance().wantedProcess.currentWanted.eventGroup.events)
        {
            e.times += 1;
        }
    }
}
