/*
 * Shifts the power supply by round parity, with num tracking the net per-turn change it has
 * applied. Round 1 adds 2 to the initial power, and round 2 lowers the per-turn power by 2. Later
 * even rounds subtract 4 when num is 2, and later odd rounds add 4 when num is -2.
 */
using Tool.Database;
using UnityEngine;
public class TS_Oddeven : TreasureSkill, IPlayerTurnInit
{
    public override void InitBattleSkill()
    {
        base.InitBattleSkill();
        num.Value = 0;
    }

    public void OnPlayerTurnInit()
    {
        if (Singleton<BattleManager>.Instance().round % 2 == 0)
        {
            if(Singleton<BattleManager>.Instance().round == 2)
            {
                Singleton<PowerManager>.Instance().powerNumEveryTurn -= 2;
                num.Value -= 2;
            }
            else if(num.Value == 2)
            {
                Singleton<PowerManager>.Instance().powerNumEveryTurn -= 4;
                num.Value -= 4;
            }
                
        }
        else
        {
            if (Singleton<BattleManager>.Instance().round == 1)
            {
                Singleton<PowerManager>.Instance().powerInitNum += 2;
            }
            else if(num.Value == -2)
            {
                Singleton<PowerManager>.Instance().powerNumEveryTurn += 4;
                num.Value += 4;
            }
                
        }
    }
}
