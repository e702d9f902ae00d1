/*
 * In round 3, the player-turn-pre hook adds battle color slots 1, 2 and 3 to the ship. In round 4
 * it closes the event panel.
 */
using static Define;

/// <summary>
/// 固定回合增加三格可用卡槽
/// </summary>
public class BE_AddColorPool : BattleEventSkill, IPlayerTurnPre
{
    public void OnPlayerTurnPre()
    {
        if (Singleton<BattleManager>.Instance().round == 3)
        {
            shipData.AddColorSlotList_Battle(1);
            shipData.AddColorSlotList_Battle(2);
            shipData.AddColorSlotList_Battle(3);
        }
        else if (Singleton<BattleManager>.Instance().round == 4)
        {
            SetOver();
        }
    }
}
