/*
 * Lets one pilot comment on wanted progress and on bounty starts. It also supplies fixed opening
 * and idle lines. Handlers for startBounty and wantedFirstInit are added in InitNormalSkill and
 * removed in RemoveNormalSkill. Both handlers read live state from WantedManager.
 */
using UnityEngine;
using DG.Tweening;
using DG;

public class PM_10043 : PilotMono
{
    protected override void OnInitSay()
    {
        Say("PilotMono/10043/Init_1", "PilotMono/10043/Init_2");
    }
    protected override void WaitNoInput()
    {
        Say("PilotMono/10043/Idle_1", "PilotMono/10043/Idle_2","PilotMono/10043/Idle_3");
    }

    public override void InitNormalSkill()
    {
        base.InitNormalSkill();
        Singleton<EventCenter>.Instance().AddEventListener(EventName.startBounty, StartBounty);
        Singleton<EventCenter>.Instance().AddEventListener(EventName.wantedFirstInit, WantedInit);
    }

    public override void RemoveNormalSkill()
    {
        base.RemoveNormalSkill();
        Singleton<EventCenter>.Instance().RemoveEventListener(EventName.startBounty, StartBounty);
        Singleton<EventCenter>.Instance().RemoveEventListener(EventName.wantedFirstInit, WantedInit);
    }

    private void WantedInit()
    {
        if(Singleton<WantedManager>.Instance().wantedProcess.wantedPhases.currentBigPhase == 1 && Singleton<WantedManager>.Instance().wantedProcess.wantedPhases.currentSmallPhase == 0)
        {
            Say("PilotMono/10043/ProcessChange_1");
        }
        else if(Singleton<WantedManager>.Instance().wantedProcess.wantedPhases.currentBigPhase == 2 && Singleton<WantedManager>.Instance().wantedProcess.wantedPhases.currentSmallPhase == 0)
        {
            Say("PilotMono/10043/ProcessChange_2");
        }
    }

    private void StartBounty()
    {
        // An EnemyType of 2 on the current wanted enemy selects the boss lines, and other types
        // are silent.
        if (Singleton<WantedManager>.Instance().wantedProcess.currentWanted.enemyData.EnemyType == 2)
            Say("PilotMono/10043/Boss_1","PilotMono/10043/Boss_2");
    }
}
