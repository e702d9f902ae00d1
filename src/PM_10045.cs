/*
 * Gives one pilot fixed opening and idle lines. Bounty starts against an EnemyType 2 enemy get a
 * reaction. Core additions and removals get a reaction when the changed object is a
 * PowerColorWeight. All three listeners are paired between InitNormalSkill and RemoveNormalSkill.
 */
using UnityEngine;
using DG.Tweening;
using DG;

public class PM_10045 : PilotMono
{
    protected override void OnInitSay()
    {
        Say("PilotMono/10045/Init_1", "PilotMono/10045/Init_2");
    }
    protected override void WaitNoInput()
    {
        Say("PilotMono/10045/Idle_1", "PilotMono/10045/Idle_2","PilotMono/10045/Idle_3");
    }

    public override void InitNormalSkill()
    {
        base.InitNormalSkill();
        Singleton<EventCenter>.Instance().AddEventListener(EventName.startBounty, StartBounty);
        Singleton<EventCenter>.Instance().AddEventListener<object>(EventName.coreAddChange, OnChange);
        // Add and remove events share the single OnChange handler, so both directions give the
        // same line.
        Singleton<EventCenter>.Instance().AddEventListener<object>(EventName.coreRemoveChange, OnChange);
    }

    public override void RemoveNormalSkill()
    {
        base.RemoveNormalSkill();
        Singleton<EventCenter>.Instance().RemoveEventListener(EventName.startBounty, StartBounty);
        Singleton<EventCenter>.Instance().RemoveEventListener<object>(EventName.coreAddChange, OnChange);
        Singleton<EventCenter>.Instance().RemoveEventListener<object>(EventName.coreRemoveChange, OnChange);
    }

    private void StartBounty()
    {
        if(Singleton<WantedManager>.Instance().wantedProcess.currentWanted.enemyData.EnemyType == 2)
        {
            Say("PilotMono/10045/Boss_1","PilotMono/10045/Boss_2");
        }
    }

    private void OnChange(object target)
    {
        // The payload arrives as object. Only a PowerColorWeight instance triggers the line, and
        // any other payload, including null, is ignored.
        if(target is PowerColorWeight)
        {
            Say("PilotMono/10045/ColorChange_1");
        }
    }
}
