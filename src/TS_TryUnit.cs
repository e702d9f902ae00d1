/*
 * Counts battles that end while this treasure is active. When the count reaches args[0], adds
 * extra event item 1723 to the current wanted and disables the treasure.
 */
using UnityEngine;

public class TS_TryUnit : TreasureSkill, IBattleEnd
{
    public void OnBattleEnd()
    {
        if (itemTreasure.activeStatus)
        {
            count.Value++;
            if (count.Value == args[0])
            {
                Singleton<WantedManager>.Instance().wantedProcess.currentWanted.AddExtraEventItem(1723);
                itemTreasure.DisableTreasure();
            }
        }
    }
}
