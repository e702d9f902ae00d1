/*
 * On the turn-pre hook of round args[0], sets each ship's battle HP to its own max HP. The next
 * round closes the event panel.
 */
using static Define;

/// <summary>
/// X回合总耐久直接到满
/// </summary>
public class BE_RoundRepaire : BattleEventSkill , IPlayerTurnPre
{
    public void OnPlayerTurnPre()
    {
        if (Singleton<BattleManager>.Instance().round == args[0])
        {
            shipData.SetHP_Battle(shipData.maxHP);
            OppositeData().SetHP_Battle(OppositeData().maxHP);
            Blink();
        }
        else if(Singleton<BattleManager>.Instance().round == args[0] + 1)
        {
            SetOver();
        }
    }
}
