/*
 * Gives one pilot fixed opening and idle lines. It reacts to two sub-events of talent 50053, named
 * "Add" and "Switch". The Add event carries an int rarity.
 */
using UnityEngine;
using DG.Tweening;
using DG;

public class PM_10053 : PilotMono
{
    protected override void OnInitSay()
    {
        Say("PilotMono/10053/Init_1" , "PilotMono/10053/Init_2");
    }
    protected override void WaitNoInput()
    {
        Say("PilotMono/10053/Idle_1", "PilotMono/10053/Idle_2","PilotMono/10053/Idle_3");
    }
    public override void InitNormalSkill()
    {
        base.InitNormalSkill();
        // Both names join talentTrigger, 50053, "|" and a suffix. RemoveNormalSkill rebuilds the
        // names the same way, and uses int for Add, so both listeners are removed.
        Singleton<EventCenter>.Instance().AddEventListener<int>(EventName.talentTrigger + 50053 + "|" + "Add" , Add);
        Singleton<EventCenter>.Instance().AddEventListener(EventName.talentTrigger + 50053 + "|" + "Switch" , Switch);
    }

    public override void RemoveNormalSkill()
    {
        base.RemoveNormalSkill();
        Singleton<EventCenter>.Instance().RemoveEventListener<int>(EventName.talentTrigger + 50053 + "|" + "Add", Add);
        Singleton<EventCenter>.Instance().RemoveEventListener(EventName.talentTrigger + 50053 + "|" + "Switch", Switch);
    }

    private void Add(int rare)
    {
        // Only rarity 2 speaks. Any other value, such as 0 or 1, is silent.
        if (rare == 2)
        {
            Say("PilotMono/10053/GetTreasure_1" , "PilotMono/10053/GetTreasure_2");
        }
    }
    private void Switch()
    {
        Say("PilotMono/10053/Switch_1","PilotMono/10053/Switch_2");
    }
}
