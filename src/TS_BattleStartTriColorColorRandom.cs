/*
 * At battle start, sets the color state of every Buff_TriColor on the ship's units to purple and
 * blinks once. The range hook marks units whose skill is ITriColor.
 */
using System;

public class TS_BattleStartTriColorColorRandom : TreasureSkill, IBattleStart, IRangeEffectUnit {

    public void OnBattleStart() {
        foreach (var item in GetShipUnits()) {
            Buff_TriColor tri = item.GetBuff<Buff_TriColor>();
            if (tri != null) {
                tri.SetColorState(PowerColor.Purple);
            }
        }
        Blink();
    }


    public void OnRangeEffectUnit(Action<ShipUnitController> action) {
        foreach (var item in GetShipUnits()) {
            if (item.skill is ITriColor) {
                action.Invoke(item);
            }
        }
    }

}
