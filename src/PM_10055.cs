/*
 * Gives one pilot fixed opening and idle lines. It speaks on every reOver event, with a listener
 * paired between InitNormalSkill and RemoveNormalSkill. Through IAddAUnit, it also reacts to a
 * fixed set of unit IDs.
 */
using UnityEngine;
using DG.Tweening;
using DG;

public class PM_10055 : PilotMono, IAddAUnit
{
    protected override void OnInitSay()
    {
        Say("PilotMono/10055/Init_1", "PilotMono/10055/Init_2");
    }
    protected override void WaitNoInput()
    {
        Say("PilotMono/10055/Idle_1", "PilotMono/10055/Idle_2","PilotMono/10055/Idle_3");
    }

    public override void InitNormalSkill()
    {
        base.InitNormalSkill();
        Singleton<EventCenter>.Instance().AddEventListener(EventName.reOver, ReOver);
    }

    public override void RemoveNormalSkill()
    {
        base.RemoveNormalSkill();
        Singleton<EventCenter>.Instance().RemoveEventListener(EventName.reOver, ReOver);
    }

    private void ReOver()
    {
        Say("PilotMono/10055/Re_1","PilotMono/10055/Re_2");
    }

    public void OnAddAUnit(UnitData unitData)
    {
        // Nine unit IDs match. Any other ID is silent.
        if(unitData.id ==  11803|| unitData.id == 11808 ||unitData.id == 11824 ||unitData.id == 21816 ||unitData.id ==21821 ||unitData.id == 21839 ||unitData.id==31809 || unitData.id == 31827 || unitData.id ==31841)
        {
            Say("PilotMono/10055/GetUnit_1" , "PilotMono/10055/GetUnit_2");
        }
    }
}
