/*
 * Hooks the end-vacation check and the new-area step of the wanted process. When the phases report
 * being before the last big phase and at the end of the current one, any unfinished bounty makes
 * the check return a confirmation notice. Entering a new area during the last big phase marks
 * every bounty event unfinished again and blinks.
 */
using System;
using System.Collections.Generic;
using UnityEngine.Events;

public class TA_CallForHelp : TalentSkill, IProcessNewArea
{
    //每回合允许不完成一个悬赏

    public override void InitNormalSkill()
    {
        base.InitNormalSkill();
        // Registered in normal-skill setup and removed in RemoveNormalSkill with the same type
        // arguments and handler; the two calls must match for removal to work.
        EventCenter.Instance().AddEventListener<List<Func<string>>>(EventName.endVacationCheck, SignCheck);
    }

    public override void RemoveNormalSkill()
    {
        base.RemoveNormalSkill();
        EventCenter.Instance().RemoveEventListener<List<Func<string>>>(EventName.endVacationCheck, SignCheck);
    }

    /// <summary>
    /// Each end-vacation check hands over a list of callbacks, and EndCheck is appended so it can
    /// contribute a notice key.
    /// </summary>
    private void SignCheck(List<Func<string>> funcs)
    {
        funcs.Add(EndCheck);
    }

    private string EndCheck()
    {
        // Returns the notice key at the first unfinished bounty; in any other case it returns null
        // and adds no notice.
        if (WantedManager.Instance().wantedProcess.wantedPhases.IsBeforeLastBigPhases() &&
            WantedManager.Instance().wantedProcess.wantedPhases.IsCurrentEndOfBigPhases())
            foreach (var bountyEvent in WantedManager.Instance().wantedProcess.bountyEvents)
                if (!bountyEvent.finished)
                    return "CheckConfirm/CallForHelpNotice";

        return null;
    }

    public void OnProcessNewArea()
    {
        if (WantedManager.Instance().wantedProcess.wantedPhases.IsLastBigPhases())
        {
            foreach (var bountyEvent in WantedManager.Instance().wantedProcess.bountyEvents)
                bountyEvent.finished = false;
            Blink();
        }
    }
}
