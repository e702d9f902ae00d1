/*
 * Counts lines where a player unit has a positive total and the enemy has no unit. When the
 * turnCaculateEndPre event fires, that count is passed to the enemy break system. breakCount also
 * sits in the opposing controller's static break count previews, so OnUpdater keeps it current
 * outside turn calculation and raises afterUpdatePowerShow when it changes. OnTurnCaculate
 * recounts as calculation begins.
 */
using System.Collections.Generic;

/// <summary>
/// 破防时+1 | 发生miss则等于破防数
/// </summary>
public class TS_BreakWhenMiss : TreasureSkill, ITurnCaculate, IUpdater {

    DynamicValue<int> breakCount = new DynamicValue<int>(0);
    private ShipController target;
    private int pre;

    public override void InitBattleSkill() {
        base.InitBattleSkill();
        target = OppositeController();
        target.staticBreakCountPreviews.Add(breakCount);
        // Paired with the listener removal in RemoveBattleSkill.
        Singleton<EventCenter>.Instance().AddEventListener(EventName.turnCaculateEndPre, OnTurnCaculateEndPre);
    }

    protected override void RemoveBattleSkill() {
        base.RemoveBattleSkill();
        Singleton<EventCenter>.Instance().RemoveEventListener(EventName.turnCaculateEndPre, OnTurnCaculateEndPre);
    }

    public void OnTurnCaculate() {
        breakCount.Value = 0;
        foreach (KeyValuePair<int, BattleResultInfo> item in Singleton<BattleManager>.Instance().battleResultInfos) {
            // Example: take three results, one with only a player unit totaling 4, one with only a
            // player unit totaling 0, and one with both sides; the count is 1.
            if (item.Value.playerShipController != null && item.Value.enemyShipController == null && item.Value.playerTotal > 0) {
                breakCount.Value++;
            }
        }
    }

    public void OnTurnCaculateEndPre() {
        // The count is zeroed after use, so a second event in the same turn passes nothing.
        if (breakCount.Value > 0) {
            Singleton<BattleManager>.Instance().enemyShip.breakSystem.BreakCount(breakCount.Value);
            Blink();
            breakCount.Value = 0;
        }
    }

    public void OnUpdater() {
        if (target == null) {
            return;
        }
        if (Singleton<BattleManager>.Instance().turnStatus == TurnStatus.TurnCaculate) {
            /// 计算过程中不要更新
            return;
        }
        pre = breakCount.Value;
        breakCount.Value = 0;
        foreach (KeyValuePair<int, BattleResultInfo> item in Singleton<BattleManager>.Instance().battleResultInfos) {
            if (item.Value.playerShipController != null && item.Value.enemyShipController == null && item.Value.playerTotal > 0) {
                breakCount.Value++;
            }
        }
        if (pre != breakCount.Value) {
            Singleton<EventCenter>.Instance().EventTrigger(EventName.afterUpdatePowerShow);
        }
    }
}
