/*
 * Gives one pilot fixed opening and idle lines. It reacts to bounties against EnemyType 1 enemies.
 * It also reacts to a talent-specific trigger event whose name is built from talentTrigger and
 * 50046.
 */
using UnityEngine;
using DG.Tweening;
using DG;

public class PM_10046 : PilotMono
{
    protected override void OnInitSay()
    {
        Say("PilotMono/10046/Init_1", "PilotMono/10046/Init_2");
    }
    protected override void WaitNoInput()
    {
        Say("PilotMono/10046/Idle_1", "PilotMono/10046/Idle_2","PilotMono/10046/Idle_3");
    }

    public override void InitNormalSkill()
    {
        base.InitNormalSkill();
        Singleton<EventCenter>.Instance().AddEventListener(EventName.startBounty, StartBounty);
        // The event name is composed identically here and in RemoveNormalSkill, so both calls
        // refer to the same event.
        Singleton<EventCenter>.Instance().AddEventListener(EventName.talentTrigger + 50046, TalentTrigger);
    }

    public override void RemoveNormalSkill()
    {
        base.RemoveNormalSkill();
        Singleton<EventCenter>.Instance().RemoveEventListener(EventName.startBounty, StartBounty);
        Singleton<EventCenter>.Instance().RemoveEventListener(EventName.talentTrigger + 50046, TalentTrigger);
    }

    private void StartBounty()
    {
        // EnemyType 1 selects the elite lines, and every other type stays silent.
        if (Singleton<WantedManager>.Instance().wantedProcess.currentWanted.enemyData.EnemyType == 1)
            Say("PilotMono/10046/Elite_1","PilotMono/10046/Elite_2");
    }

    private void TalentTrigger()
    {
        Say("PilotMono/10046/Shop_1","PilotMono/10046/Shop_2");
    }
}
