/*
 * Gives one pilot fixed opening and idle lines. A startBounty listener, added in InitNormalSkill
 * and removed in RemoveNormalSkill, voices boss fights.
 */
using UnityEngine;
using DG.Tweening;
using DG;

public class PM_10059 : PilotMono
{
    protected override void OnInitSay()
    {
        Say("PilotMono/10059/Init_1", "PilotMono/10059/Init_2");
    }
    protected override void WaitNoInput()
    {
        Say("PilotMono/10059/Idle_1", "PilotMono/10059/Idle_2","PilotMono/10059/Idle_3");
    }
    public override void InitNormalSkill()
    {
        base.InitNormalSkill();
        Singleton<EventCenter>.Instance().AddEventListener(EventName.startBounty, StartBounty);
    }

    public override void RemoveNormalSkill()
    {
        base.RemoveNormalSkill();
        Singleton<EventCenter>.Instance().RemoveEventListener(EventName.startBounty, StartBounty);
    }

    private void StartBounty()
    {
        // Speaks only when the current wanted enemy has EnemyType 2.
        if (Singleton<WantedManager>.Instance().wantedProcess.currentWanted.enemyData.EnemyType == 2)
            Say("PilotMono/10059/Boss_1" , "PilotMono/10059/Boss_2");
    }
}
