/*
 * Gives one pilot its spoken lines. Opening and idle lines are fixed localization keys. Two
 * reactions are wired through EventCenter: gaining a talent, and the first initialisation of a
 * wanted process. InitNormalSkill subscribes both handlers and RemoveNormalSkill unsubscribes
 * them, so the reactions only fire while the skill is active.
 */
using System;
using UnityEngine;
using DG.Tweening;
using DG;

public class PM_10042 : PilotMono
{
    protected override void OnInitSay()
    {
        Say("PilotMono/10042/Init_1","PilotMono/10042/Init_2");
    }
    protected override void WaitNoInput()
    {
        Say("PilotMono/10042/Idle_1", "PilotMono/10042/Idle_2" , "PilotMono/10042/Idle_3");
    }

    public override void InitNormalSkill()
    {
        base.InitNormalSkill();
        Singleton<EventCenter>.Instance().AddEventListener<int>(EventName.AddTalent, AddTalent);
        Singleton<EventCenter>.Instance().AddEventListener(EventName.wantedFirstInit, WantedInit);
    }

    public override void RemoveNormalSkill()
    {
        base.RemoveNormalSkill();
        // Removal uses the same event names, generic arguments and handler methods as
        // registration, so each listener added above is the one taken away.
        Singleton<EventCenter>.Instance().RemoveEventListener<int>(EventName.AddTalent, AddTalent);
        Singleton<EventCenter>.Instance().RemoveEventListener(EventName.wantedFirstInit, WantedInit);
    }

    private void WantedInit()
    {
        // The check needs a big phase of at least 1 and a small phase of 0. For example, big 2
        // with small 0 speaks, while big 0 with small 0 or big 1 with small 1 stays silent.
        if (Singleton<WantedManager>.Instance().wantedProcess.wantedPhases.currentBigPhase >= 1 && Singleton<WantedManager>.Instance().wantedProcess.wantedPhases.currentSmallPhase == 0)
        {
            Say("PilotMono/10042/ProcessChange_1","PilotMono/10042/ProcessChange_2");
        }
    }
    private void AddTalent(int talentID)
    {
        // The talent is looked up by ID, and only a database Type of 2 triggers the lines.
        if (Tool.Database.DataTalentManager.Instance().GetDataByID(talentID).Type == 2)
        {
            Say("PilotMono/10042/GetTalent_1","PilotMono/10042/GetTalent_2");
        }
    }
}
