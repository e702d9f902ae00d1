/*
 * Lets one pilot react to treasure gains based on a limit supplied by a TA_Nitpick talent. It
 * reads the limit from the current pilot's talent skills and compares it with ItemManager's
 * treasure count.
 */
using System;
using System.Linq;
using UnityEngine;
using DG.Tweening;
using DG;

public class PM_10052 : PilotMono, IAdd
{
    protected override void OnInitSay()
    {
        Say("PilotMono/10052/Init_1", "PilotMono/10052/Init_2");
    }
    protected override void WaitNoInput()
    {
        Say("PilotMono/10052/Idle_1", "PilotMono/10052/Idle_2","PilotMono/10052/Idle_3");
    }

    public void OnAdd(ItemTreasure itemTreasure)
    {
        int limit = -1;
        // Scans every talent skill. If more than one TA_Nitpick is present, the last one's limit
        // wins.
        foreach (var item in Singleton<ShipDatasManager>.Instance().currentPilotData.talentSkills)
        {
            if (item is TA_Nitpick)
            {
                limit = (item as TA_Nitpick).GetLimit();
            }
        }
        // -1 means no TA_Nitpick was found, so nothing is said.
        if (limit == -1)
            return;
        // With a limit of 5: a count of 5 speaks TreasureFull unless the added treasure is 5056, a
        // count of 6 speaks a removal line, and a count of 4 is silent.
        if (limit == Singleton<ItemManager>.Instance().treasures.Count && itemTreasure.treasureID != 5056)
        {
            Say("PilotMono/10052/TreasureFull");
        }
        else if (limit < Singleton<ItemManager>.Instance().treasures.Count)
        {
            Say("PilotMono/10052/TreasureRemove_1", "PilotMono/10052/TreasureRemove_2", "PilotMono/10052/TreasureRemove_3", "PilotMono/10052/TreasureRemove_4");
        }
    }
}
