/*
 * At the end of turn calculation it applies a break count of args[0] to the enemy ship, unless a
 * line was won against an enemy. breakCount is registered in the opposite controller's
 * staticBreakCountPreviews. OnUpdater recomputes it on every update and raises
 * afterUpdatePowerShow only when the value changed.
 */
using Tool.Database;
using UnityEngine;

public class TS_NoWinBreak : TreasureSkill, ITurnCaculatePre, IWinListener, ITurnCaculateEnd, IUpdater
{
    DynamicValue<int> breakCount = new DynamicValue<int>(0);
    ShipController target;
    int pre = 0;
    public override void InitBattleSkill()
    {
        base.InitBattleSkill();
        target = OppositeController();

        target.staticBreakCountPreviews.Add(breakCount);
    }
    public void OnTurnCaculateEnd()
    {
        if (breakCount.Value > 0) {
            Singleton<BattleManager>.Instance().enemyShip.breakSystem.BreakCount(breakCount.Value);
            Blink();
        }   
    }

    public void OnTurnCaculatePre()
    {
        // Set to args[0] before calculation; OnWinListener zeroes it if a win is reported before
        // OnTurnCaculateEnd.
        breakCount.Value = args[0];
    }

    public void OnWinListener(BattleResultInfo battleResultInfo)
    {
        breakCount.Value = 0;
    }

    public void OnUpdater()
    {
        if (target == null) return;

        pre = breakCount.Value;
            breakCount.Value = args[0];
        foreach (var item in Singleton<BattleManager>.Instance().battleResultInfos)
        {
            // A result above 0 with an enemy present counts as a win; for example, with args[0] 2,
            // one such line makes breakCount 0.
            if (item.Value.result > 0 && item.Value.enemyShipController != null) {
                breakCount.Value = 0;
                break;
            }
        }

        if(pre!= breakCount.Value)
            Singleton<EventCenter>.Instance().EventTrigger(EventName.afterUpdatePowerShow);
    }
}
