//收尾击破数提高1

public class TS_ExtraBreak : TreasureSkill, ITurnCaculate, IWinListener, IUpdater
{
    /// <summary>
    /// breakCount is added to the opposite controller's static break previews, so setting it shows
    /// the extra breaks there.
    /// </summary>
    DynamicValue<int> breakCount = new DynamicValue<int>(0);
    int times;
    ShipController target;
    int pre;
    public override void InitBattleSkill()
    {
        base.InitBattleSkill();
        target = OppositeController();
        //添加静态击破显示
        target.staticBreakCountPreviews.Add(breakCount);
    }

    public void OnTurnCaculate()
    {
        breakCount.Value = 0;
        times = 0;
    }

    public void OnWinListener(BattleResultInfo battleResultInfo)
    {
        // On the third win since OnTurnCaculate reset times, the enemy break system gets args[0]
        // extra breaks. Later wins do not repeat this, because the check is == 3.
        times++;
        if (times == 3)
        {
            Singleton<BattleManager>.Instance().enemyShip.breakSystem.BreakCount(args[0]);
            Blink();
        }
    }

    public void OnUpdater()
    {
        if (target == null)
        {
            return;
        }
        // During TurnCaculate, times is left to OnTurnCaculate and OnWinListener. Otherwise it is
        // rebuilt below from battleResultInfos to drive the preview.
        if (Singleton<BattleManager>.Instance().turnStatus == TurnStatus.TurnCaculate)
        {
            return;
        }
        pre = times;//先计算出上一次的次数
        breakCount.Value = 0;
        times = 0;
        // On a break turn, both times and breakCount stay 0.
        if (Singleton<BattleManager>.Instance().enemyShip.breakSystem.breakTurn)
        {
            return;
        }
        foreach (var item in Singleton<BattleManager>.Instance().battleResultInfos)
        {
            // Only results above 0 that have an enemy ship controller count. Three or more show
            // args[0] extra breaks.
            if (item.Value.result > 0 && item.Value.enemyShipController != null)
            {
                times++;
            }
        }
        if (times >= 3)
        {
            breakCount.Value = args[0];
        }
        if (pre != times)
        {
            Singleton<EventCenter>.Instance().EventTrigger(EventName.afterUpdatePowerShow);
        }
    }

}
