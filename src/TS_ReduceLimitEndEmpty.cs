/*
 * At battle start, each own unit whose skill implements ICharge gets half its charge limit,
 * rounded up, added to its charge count; the range preview marks the same units.
 */
using System;

public class TS_ReduceLimitEndEmpty : TreasureSkill,
    IBattleStart,
    IRangeEffectUnit{
    public void OnBattleStart(){
        foreach (var s in GetShipUnits()){
            if (s.skill is ICharge){
                Buff_Charge buff_Charge = s.GetBuff<Buff_Charge>();
                // Rounding up means a limit of 5 adds 3 and a limit of 4 adds 2.
                int num = (int)Math.Ceiling((double)buff_Charge.countLimit.Value / 2.0);
                buff_Charge.count.Value += num;
            }
        }

        Blink();
    }

    public void OnRangeEffectUnit(Action<ShipUnitController> action){
        foreach (var s in GetShipUnits()){
            if (s.skill is ICharge){
                action(s);
            }
        }
    }
}
