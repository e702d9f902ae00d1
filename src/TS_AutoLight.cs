/*
 * Counts, per battle round, the power loads whose source has a power controller. At the start of
 * each player turn, if the previous round had at most args[0] such loads, every cannon gets
 * args[1] of extra power. dic holds the per-round counts, and count shows the current tally; count
 * is reset each turn, at battle setup and at battle clear.
 */
using System;
using System.Collections.Generic;

public class TS_AutoLight : TreasureSkill, IPlayerTurnPreAfter, IRangeEffectUnit, IPowerLoaded, IBattleClear {
    private int round;

    private Dictionary<int, int> dic = new Dictionary<int, int>();

    public override void InitBattleSkill() {
        base.InitBattleSkill();
        dic.Clear();
        count.Value = 0;
    }

    protected override void RemoveBattleSkill() {
        base.RemoveBattleSkill();
        count.Value = 0;
    }

    public void OnPlayerTurnPreAfter() {
        if (!dic.ContainsKey(Singleton<BattleManager>.Instance().round)) {
            dic.Add(Singleton<BattleManager>.Instance().round, 0);
        }
        count.Value = 0;
        if (!dic.ContainsKey(Singleton<BattleManager>.Instance().round - 1)) {
            return;
        }
        // Example: with args[0] = 2 and 2 loads logged last round, 2 > 2 is false and the cannons
        // are powered; 3 loads would skip.
        if (dic[Singleton<BattleManager>.Instance().round - 1] > args[0]) {
            return;
        }
        foreach (var item in GetShipCannons()) {
            item.LoadPower(new PowerData(PowerDataType.PowerExtra, args[1]));
        }
        Blink();
    }

    public void OnRangeEffectUnit(Action<ShipUnitController> action) {
        foreach (var item in GetShipCannons()) {
            action.Invoke(item);
        }
    }

    public void OnPowerLoaded(PowerData powerData) {
        if (powerData.from == null) {
            return;
        }
        if (powerData.from.powerController == null) {
            return;
        }
        round = Singleton<BattleManager>.Instance().round;
        if (!dic.ContainsKey(Singleton<BattleManager>.Instance().round)) {
            dic.Add(Singleton<BattleManager>.Instance().round, 0);
        }
        dic[round]++;
        count.Value++;
    }

    public void OnPowerLoadedPreview(PowerData powerData) {
        
    }

    public void OnBattleClear() {
        dic.Clear();
        count.Value = 0;
    }
}
