/*
 * At battle end, adds extra event item 990 to the current wanted job when the ship holds enough
 * battle color slots. Nothing happens when no wanted process or job is active.
 */
using System;
using Tool;
using static Define;


/// <summary>
/// 三组卡槽全部获取，获得额外事件
/// </summary>
public class BE_ColorShop : BattleEventSkill , IBattleEnd
{
    public void OnBattleEnd()
    {
        if (WantedManager.Instance().wantedProcess == null || WantedManager.Instance().wantedProcess.currentWanted == null)
            return;
        // Without a shared pool, slots 1, 2 and 3 must each be present. With a shared pool, any
        // three entries pass, for example {1, 1, 2}.
        if (!Define.defineValue.sharedPool)
        //若卡槽不共用的方形，就必须要选择新卡槽
        {
            if ( shipData.colorSlotListBattle.Contains(1) && shipData.colorSlotListBattle.Contains(2) && shipData.colorSlotListBattle.Contains(3) )
            {
                Singleton<WantedManager>.Instance().wantedProcess.currentWanted.AddExtraEventItem(990);
            }
        }
        else
        //卡槽共用的方形，理论上只要有了三个都可替换即可
        {
            if(shipData.colorSlotListBattle.Count >= 3)
            {
                Singleton<WantedManager>.Instance().wantedProcess.currentWanted.AddExtraEventItem(990);
            }
        }
    }
}
