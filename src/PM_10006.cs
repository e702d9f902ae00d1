using UnityEngine;

/// <summary>
/// Speaks when movement is lost and when certain treasures are added, along with the init and idle
/// lines.
/// </summary>
public class PM_10006 : PilotMono, IAdd, ISubMove_Normal
{
    protected override void OnInitSay()
    {
        Say("PilotMono/10006/Init_1", "PilotMono/10006/Init_2");
    }

    protected override void WaitNoInput()
    {
        Say("PilotMono/10006/Idle_1", "PilotMono/10006/Idle_2", "PilotMono/10006/Idle_3");
    }

    public void OnSubMove_Normal(ShipData shipData, int damage)
    {
        // Every call speaks, because neither shipData nor damage is checked. The lock in SayBase
        // is the only limit on how often this line plays.
        Say("PilotMono/10006/LoseMove_1", "PilotMono/10006/LoseMove_2");
    }

    public void OnAdd(ItemTreasure itemTreasure)
    {
        // The six-ID group returns after GetTreasure_1, and 5019 alone gives GetTreasure_2.
        if(itemTreasure.treasureID == 1109 ||
            itemTreasure.treasureID == 1703 ||
            itemTreasure.treasureID == 1705 ||
            itemTreasure.treasureID == 1707 ||
            itemTreasure.treasureID == 1903 ||
            itemTreasure.treasureID == 2011)
        {
            Say("PilotMono/10006/GetTreasure_1");
            return;
        }

        if(itemTreasure.treasureID == 5019)
        {
            Say("PilotMono/10006/GetTreasure_2");
        }
    }
}
