
/// <summary>
/// Speaks when a bounty starts against an enemy with EnemyType 2 and when treasure 5006 is added.
/// The startBounty listener follows the skill lifecycle: it is added in InitNormalSkill and removed
/// in RemoveNormalSkill.
/// </summary>
public class PM_10013 : PilotMono, IAdd
{
    protected override void OnInitSay()
    {
        Say("PilotMono/10013/Init_1", "PilotMono/10013/Init_2");
    }

    protected override void WaitNoInput()
    {
        Say("PilotMono/10013/Idle_1", "PilotMono/10013/Idle_2", "PilotMono/10013/Idle_3");
    }

    public override void InitNormalSkill()
    {
        base.InitNormalSkill();
        Singleton<EventCenter>.Instance().AddEventListener(EventName.startBounty, OnStartBounty);
    }

    public override void RemoveNormalSkill()
    {
        base.RemoveNormalSkill();

        Singleton<EventCenter>.Instance().RemoveEventListener(EventName.startBounty, OnStartBounty);
    }

    private void OnStartBounty()
    {
        // Reads the current wanted enemy at the moment startBounty fires, and other enemy types
        // say nothing.
        if(Singleton<WantedManager>.Instance().wantedProcess.currentWanted.enemyData.EnemyType == 2)
        {
            Say("PilotMono/10013/BountyPanel_1", "PilotMono/10013/BountyPanel_2");
        }
    }

    public void OnAdd(ItemTreasure itemTreasure)
    {
        if (itemTreasure.treasureID == 5006)
        {
            Say("PilotMono/10013/GetTreasure");
        }
    }
}
