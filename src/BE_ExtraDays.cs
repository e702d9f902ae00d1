/*
 * At battle end, adds args[0] minus the current round to the wanted job's extraDays when the
 * difference is positive. For example, args[0] 5 and round 3 give 2 days.
 */
using static Define;
public class BE_ExtraDays : BattleEventSkill , IBattleEnd
{
    public void OnBattleEnd()
    {
        int dayLeft = args[0] - Singleton<BattleManager>.Instance().round;
        if (dayLeft > 0 && WantedManager.Instance().wantedProcess != null && WantedManager.Instance().wantedProcess.currentWanted != null)
        {
            Singleton<WantedManager>.Instance().wantedProcess.currentWanted.extraDays += dayLeft;
        }
    }
}
