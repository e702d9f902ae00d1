
/// <summary>
/// Speaks when the talent event keyed by talentTrigger and 50009 fires, and when a treasure with
/// Rare 2 is added. The listener is added in InitNormalSkill, which the base Init calls, and
/// removed in RemoveNormalSkill, which the base RemoveListener calls, so its lifetime matches the
/// other listeners.
/// </summary>
public class PM_10009 : PilotMono, IAdd
{
    public override void InitNormalSkill()
    {
        base.InitNormalSkill();
        Singleton<EventCenter>.Instance().AddEventListener(EventName.talentTrigger + 50009, TalentTrigger);
    }

    public override void RemoveNormalSkill()
    {
        base.RemoveNormalSkill();

        Singleton<EventCenter>.Instance().RemoveEventListener(EventName.talentTrigger + 50009, TalentTrigger);
    }

    private void TalentTrigger()
    {
        Say("PilotMono/10009/TriggerTalent");
    }

    protected override void OnInitSay()
    {
        Say("PilotMono/10009/Init_1", "PilotMono/10009/Init_2");
    }

    protected override void WaitNoInput()
    {
        Say("PilotMono/10009/Idle_1", "PilotMono/10009/Idle_2", "PilotMono/10009/Idle_3");
    }

    public void OnAdd(ItemTreasure itemTreasure)
    {
        // Rarity is read from the treasure's dataTreasure and not from its ID.
        if(itemTreasure.dataTreasure.Rare == 2)
        {
            Say("PilotMono/10009/GetTreasure_1", "PilotMono/10009/GetTreasure_2");
        }
    }
}
