/*
 * Counts battles that end while this treasure is active. When the count reaches args[0], adds one
 * extra event item to the current wanted and disables the treasure. args[1] and args[2] choose the
 * item: if args[1] is 1, args[2] of 1 or 2 gives 1534 or 1535 and other values add nothing;
 * otherwise args[2] of 1, 2 or anything else gives 1536, 1537 or 1538.
 */
using UnityEngine;

public class TS_VentureCapitalUnit : TreasureSkill, IBattleEnd, IAdd
{
    public void OnAdd(ItemTreasure itemTreasure)
    {
        if(this.itemTreasure == itemTreasure)
        {
            // The null checks let this treasure be added before a wanted process or its statistics
            // exist; in that case ID 4003 is not recorded.
            if (Singleton<WantedManager>.Instance().wantedProcess != null)
            {
                if (Singleton<WantedManager>.Instance().wantedProcess.processStatistics != null)
                {
                    Singleton<WantedManager>.Instance().wantedProcess.processStatistics.treasuresShowed.Add(4003);
                }
            }
        }
    }

    public void OnBattleEnd()
    {
        if (itemTreasure.activeStatus)
        {
            count.Value++;
            if (count.Value == args[0])
            {
                if(args[1] == 1)
                {
                    if(args[2] == 1)
                    {
                        Singleton<WantedManager>.Instance().wantedProcess.currentWanted.AddExtraEventItem(1534);
                    }
                    else if(args[2] == 2)
                    {
                        Singleton<WantedManager>.Instance().wantedProcess.currentWanted.AddExtraEventItem(1535);
                    }
                }
                else
                {
                    if (args[2] == 1)
                    {
                        Singleton<WantedManager>.Instance().wantedProcess.currentWanted.AddExtraEventItem(1536);
                    }
                    else if (args[2] == 2)
                    {
                        Singleton<WantedManager>.Instance().wantedProcess.currentWanted.AddExtraEventItem(1537);
                    }
                    else
                    {
                        Singleton<WantedManager>.Instance().wantedProcess.currentWanted.AddExtraEventItem(1538);
                    }
                }
                itemTreasure.DisableTreasure();
            }
        }
    }
}
