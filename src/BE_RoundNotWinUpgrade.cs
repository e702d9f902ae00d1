/*
 * A win (result above 0) in round args[0] or earlier sets num to 1 and fails the event. Reaching a
 * turn init after round args[0] without such a win marks success. At battle end, unless num is 1,
 * extra event item args[1] is added to the wanted job.
 */
using static Define;

/// <summary>
/// 回合内不能胜利，回合结束获得X军备
/// </summary>
public class BE_RoundNotWinUpgrade : BattleEventSkill , IBattleEnd , IWinListener , IPlayerTurnInit
{
    public void OnBattleEnd()
    {
        if (num.Value == 1) return;
        if (Singleton<WantedManager>.Instance().wantedProcess != null && Singleton<WantedManager>.Instance().wantedProcess.currentWanted != null)
        {
            Singleton<WantedManager>.Instance().wantedProcess.currentWanted.AddExtraEventItem(args[1]);
            Blink();
        }
    }

    public void OnPlayerTurnInit()
    {
        if(Singleton<BattleManager>.Instance().round > args[0])
        {
            if(num.Value != 1)
            {
                SetSucc();
            }
        }
    }

    public void OnWinListener(BattleResultInfo battleResultInfo)
    {
        if (battleResultInfo.result <= 0) return;

        if (Singleton<BattleManager>.Instance().round <= args[0])
        {
            num.Value = 1;
            SetFail();
        }
    }
}
