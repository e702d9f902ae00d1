/*
 * Gives one pilot fixed opening and idle lines. It reacts through IAdd to treasure 5057. A
 * startBounty listener, added and removed with the normal skill, voices boss encounters.
 */
using UnityEngine;
using DG.Tweening;
using DG;

public class PM_10049 : PilotMono, IAdd
{
    protected override void OnInitSay()
    {
        Say("PilotMono/10049/Init_1", "PilotMono/10049/Init_2");
    }
    protected override void WaitNoInput()
    {
        Say("PilotMono/10049/Idle_1", "PilotMono/10049/Idle_2","PilotMono/10049/Idle_3");
    }
    public void OnAdd(ItemTreasure itemTreasure)
    {
        if (itemTreasure.treasureID == 5057)
        {
            Say("PilotMono/10049/GetTreasure");
        }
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
        // An EnemyType of 2 triggers one of three boss keys, and other enemy types say nothing.
        if (Singleton<WantedManager>.Instance().wantedProcess.currentWanted.enemyData.EnemyType == 2)
            Say("PilotMono/10049/Boss_1" , "PilotMono/10049/Boss_2", "PilotMono/10049/Boss_3");
    }
}
