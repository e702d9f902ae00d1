/*
 * Gives one pilot fixed opening and idle lines. It also reacts to two events, startBounty and
 * reOver. Both are subscribed in InitNormalSkill and unsubscribed in RemoveNormalSkill.
 */
using UnityEngine;
using DG.Tweening;
using DG;

public class PM_10044 : PilotMono
{
    protected override void OnInitSay()
    {
        Say("PilotMono/10044/Init_1", "PilotMono/10044/Init_2");
    }
    protected override void WaitNoInput()
    {
        Say("PilotMono/10044/Idle_1", "PilotMono/10044/Idle_2","PilotMono/10044/Idle_3");
    }

    public override void InitNormalSkill()
    {
        base.InitNormalSkill();
        Singleton<EventCenter>.Instance().AddEventListener(EventName.startBounty, StartBounty);
        Singleton<EventCenter>.Instance().AddEventListener(EventName.reOver, ReOver);
    }

    public override void RemoveNormalSkill()
    {
        base.RemoveNormalSkill();
        Singleton<EventCenter>.Instance().RemoveEventListener(EventName.startBounty, StartBounty);
        Singleton<EventCenter>.Instance().RemoveEventListener(EventName.reOver, ReOver);
    }

    private void ReOver()
    {
        // Speaks on every reOver event, with no condition.
        Say("PilotMono/10044/Re_1","PilotMono/10044/Re_2");
    }

    private void StartBounty()
    {
        // Speaks only when BattleManager reports round 1. In round 2 or later, a bounty start is
        // silent.
        if(Singleton<BattleManager>.Instance().round == 1)
        {
            Say("PilotMono/10044/Enemy_1", "PilotMono/10044/Enemy_2","PilotMono/10044/Enemy_3");
        }
    }
}
