/*
 * Gives one pilot fixed opening and idle lines. It uses no event listeners and reacts only through
 * IAddAUnit and IAdd, by matching fixed ID lists.
 */
using UnityEngine;
using DG.Tweening;
using DG;

public class PM_10056 : PilotMono, IAddAUnit, IAdd
{
    protected override void OnInitSay()
    {
        Say("PilotMono/10056/Init_1", "PilotMono/10056/Init_2");
    }
    protected override void WaitNoInput()
    {
        Say("PilotMono/10056/Idle_1", "PilotMono/10056/Idle_2","PilotMono/10056/Idle_3");
    }

    public void OnAddAUnit(UnitData unitData)
    {
        // Twelve unit IDs trigger the lines. The order of the comparisons does not affect the
        // result.
        if (unitData.id == 11005 || unitData.id == 14801 || unitData.id == 14805 || unitData.id == 14807
            || unitData.id == 21020 || unitData.id == 21031 || unitData.id == 21017 || unitData.id == 23006
            || unitData.id == 34002 || unitData.id == 31039 || unitData.id == 31029 || unitData.id == 31026)
        {
            Say("PilotMono/10056/GetUnit_1","PilotMono/10056/GetUnit_2");
        }
    }

    public void OnAdd(ItemTreasure itemTreasure)
    {
        // Treasures 5061 and 802 share one line.
        if(itemTreasure.treasureID == 5061 || itemTreasure.treasureID == 802)
        {
            Say("PilotMono/10056/GetTreasure");
        }
    }
}
