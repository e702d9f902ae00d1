/*
 * Resets the battle round to 0 right after init. The event panel closes on the first turn-pre hook
 * that finds the round above 0.
 */
using static Define;

/// <summary>
/// 马保国：第一个紫色不算进度条行动，
/// </summary>
public class BE_Mabaoguo : BattleEventSkill , IPlayerTurnPre
{
    /// <summary>
    /// 战斗开始需要设置回合为0
    /// 这样第一个紫色在战斗开始后设置为1就不会刷新小色块
    /// </summary>
    public override void InitBattleSkill()
    {
        base.InitBattleSkill();
        Singleton<BattleManager>.Instance().round = 0;
    }

    public void OnPlayerTurnPre()
    {
        if(Singleton<BattleManager>.Instance().round > 0)
        {
            SetOver();
        }
    }
}
