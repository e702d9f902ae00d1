/*
 * At battle start, gives each unit carrying a Buff_Sum args[0] extra slots for that battle. The
 * range hook marks units whose skill is ISum rather than checking the buff.
 */
using System;

public class TS_BattleStartSumExtraSlot : TreasureSkill, IRangeEffectUnit, IBattleStart {

    public void OnBattleStart() {
        foreach (var item in GetShipUnits()) {
            if (item.GetBuff<Buff_Sum>() != null) {
                item.AddSlotInBattle(args[0]);
            }
        }
        Blink();
    }

    public void OnRangeEffectUnit(Action<ShipUnitController> action) {
        foreach (var item in GetShipUnits()) {
            if(item.skill is ISum) {
                action.Invoke(item);
            }
        }
    }
}
