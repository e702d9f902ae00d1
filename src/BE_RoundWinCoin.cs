/*
 * The coin item args[1] is added at battle end only if the battle ends before the turn init of
 * round args[0]. For example, with args[0] 3, ending in round 2 pays, while reaching round 3 fails
 * the event.
 */
using static Define;

/// <summary>
/// 本回合胜利获得X金钱
/// </summary>
public class BE_RoundWinCoin : BattleEventSkill , IBattleEnd, IPlayerTurnInit
{
    public void OnBattleEnd()
    {
        if (num.Value == 1) return;
        if(Singleton<WantedManager>.Instance().wantedProcess != null && Singleton<WantedManager>.Instance().wantedProcess.currentWanted != null)
        {
            Singleton<WantedManager>.Instance().wantedProcess.currentWanted.AddExtraCoinItem(args[1]);
        }
    }

    public void OnPlayerTurnInit()
    {
        if(Singleton<BattleManager>.Instance().round >= args[0])
        {
            num.Value = 1;
            SetFail();
        }
    }
}
