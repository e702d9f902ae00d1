/*
 * When a vacation ends with days still remaining, gives args[0] coins and adds them to its tally.
 */
using UnityEngine;

public class TS_VacationOverLeftCoin : TreasureSkill, IVacationEnd
{
    public void OnVacationEnd()
    {
        if (Singleton<WantedManager>.Instance().wantedProcess.currentDays <= 0)
            return;

        Singleton<WantedManager>.Instance().wantedProcess.AddCoin(args[0]);
        count.Value += args[0];
        Blink();
    }
}
