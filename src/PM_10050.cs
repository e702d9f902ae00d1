/*
 * Gives one pilot fixed opening and idle lines. It reacts to added units whose formatted
 * description passes a keyword check.
 */
using UnityEngine;
using DG.Tweening;
using DG;

public class PM_10050 : PilotMono, IAddAUnit
{
    protected override void OnInitSay()
    {
        Say("PilotMono/10050/Init_1","PilotMono/10050/Init_2");
    }
    protected override void WaitNoInput()
    {
        Say("PilotMono/10050/Idle_1", "PilotMono/10050/Idle_2","PilotMono/10050/Idle_3");
    }

    public void OnAddAUnit(UnitData unitData)
    {
        // Builds the unit's formatted description and checks it against the Col and Row keyword
        // keys. When the check fails, the method returns without speaking.
        if (!KeyWord.CheckKeyword(UnitData.FormatDescription(unitData.GetData()), "KeyWord/Col", "KeyWord/Row"))
        {
            return;
        }
        else
        {
            Say("PilotMono/10050/GetUnit_1","PilotMono/10050/GetUnit_2","PilotMono/10050/GetUnit_3");
        }
    }
}
