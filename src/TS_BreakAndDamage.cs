/*
 * Deals args[0] damage to the enemy ship on each break and keeps a damage preview on the opposing
 * controller. InitBattleSkill registers damagePreview in that controller's static damage previews,
 * and RemoveBattleSkill takes it out. OnUpdater sets the preview to args[0] or 0 from the current
 * and previewed break counts.
 */
using System.Collections.Generic;

public class TS_BreakAndDamage : TreasureSkill, IBreak, IUpdater {

    DynamicValue<int> damagePreview = new DynamicValue<int>(0);
    private ShipController target;

    private int last = -1;

    public override void InitBattleSkill() {
        base.InitBattleSkill();
        damagePreview.Value = 0;
        last = -1;
        target = OppositeController();
        target.staticDamagePreviews.Add(damagePreview);
    }

    protected override void RemoveBattleSkill() {
        base.RemoveBattleSkill();
        if (target != null) {
            target.staticDamagePreviews.Remove(damagePreview);
        }
    }

    public void OnBreak() {
        DamageMaker damageMaker = new DamageMaker(Singleton<BattleManager>.Instance().enemyShip, shipController, args[0]);
        damageMaker.Damage();
        Blink();
    }

    public void OnBreakPreview() {
        Singleton<BattleManager>.Instance().enemyShip.SignDamagePreview(args[0]);
        BlinkPreview();
    }

    public void OnUpdater() {
        if ((target as EnemyShipController).breakSystem.breakTurn) {
            damagePreview.Value = 0;
            return;
        }
        // Example: a breakCount of 1 plus a preview of -1 sums to 0, so the preview shows args[0].
        // last skips rewriting an unchanged sum and starts at -1, so a first sum of 0 or more is
        // written.
        int breakCountNow = (target as EnemyShipController).breakSystem.breakCount.Value + HPBarPanel.CurrentBreakCountPreview(target);
        if (last != breakCountNow) {
            last = breakCountNow;
            if (breakCountNow <= 0) {
                damagePreview.Value = args[0];
            } else {
                damagePreview.Value = 0;
            }
        }
    }
}
