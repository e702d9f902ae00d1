/*
 * Gives one pilot its lines. The opening line greets the current wanted enemy's pilot by name.
 * Idle lines are fixed. A talentTrigger+50047 event is subscribed and unsubscribed with the normal
 * skill. OnAdd, from IAdd, speaks when one of four treasure IDs is added.
 */
using UnityEngine;
using DG.Tweening;
using DG;

public class PM_10047 : PilotMono, IAdd
{
    protected override void OnInitSay()
    {
        // Reads the current wanted entry without a null check, so one must exist when the opening
        // line runs. Prefixing "" turns a null translation into an empty string.
        string userName = "" + Lean.Localization.LeanLocalization.GetTranslationText(Singleton<WantedManager>.Instance().wantedProcess.currentWanted.enemyData.PilotName);
        // Unlike the other calls, this passes text that is already translated, together with true.
        // The enemy pilot name fills Init_2 through string.Format.
        Say(true,Lean.Localization.LeanLocalization.GetTranslationText("PilotMono/10047/Init_1"), string.Format(Lean.Localization.LeanLocalization.GetTranslationText("PilotMono/10047/Init_2"), userName));
    }
    protected override void WaitNoInput()
    {
        Say("PilotMono/10047/Idle_1" , "PilotMono/10047/Idle_2" , "PilotMono/10047/Idle_3");
    }

    public override void InitNormalSkill()
    {
        base.InitNormalSkill();
        Singleton<EventCenter>.Instance().AddEventListener(EventName.talentTrigger + 50047, TalentTrigger);
    }

    public override void RemoveNormalSkill()
    {
        base.RemoveNormalSkill();
        Singleton<EventCenter>.Instance().RemoveEventListener(EventName.talentTrigger + 50047, TalentTrigger);
    }

    private void StartBounty()
    {
        if (Singleton<WantedManager>.Instance().wantedProcess.currentWanted.enemyData.EnemyType == 1)
            Say("PilotMono/10046/Elite_1", "PilotMono/10046/Elite_2");
    }

    private void TalentTrigger()
    {
        Say("PilotMono/10047/Work_1" ,"PilotMono/10047/Work_2" , "PilotMono/10047/Work_3");
    }

    /// <summary>
    /// Only treasure IDs 3030 through 3033 trigger the lines.
    /// </summary>
    public void OnAdd(ItemTreasure itemTreasure)
    {
        if (itemTreasure.treasureID == 3030 || itemTreasure.treasureID == 3031 || itemTreasure.treasureID == 3032 || itemTreasure.treasureID == 3033)
        {
            Say("PilotMono/10047/GetTreasure_1","PilotMono/10047/GetTreasure_2");
        }
    }
}
