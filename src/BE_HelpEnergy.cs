/*
 * On the turn-pre hook of round args[0], calls CreatePower with args[1] and Purple. The next round
 * closes the event panel.
 */
using static Define;

/// <summary>
/// 第X回合，提供紫色能源X
/// </summary>
public class BE_HelpEnergy : BattleEventSkill , IPlayerTurnPre
{
    public void OnPlayerTurnPre()
    {
        if (Singleton<BattleManager>.Instance().round == args[0])
        {
            CreatePower(args[1], PowerColor.Purple);
        }
        else if (Singleton<BattleManager>.Instance().round == args[0] + 1)
        {
            SetOver();
        }
    }
}
