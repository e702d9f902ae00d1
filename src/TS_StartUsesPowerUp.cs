/*
 * Whenever an own unit uses its skill, loads one extra power into each cannon around it and
 * blinks; the preview path loads preview power instead. The range preview shows units whose skill
 * implements IUse as the sources and the cannons around them as the targets. The count is reset to
 * zero before each battle starts and when it ends.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

public class TS_StartUsesPowerUp : TreasureSkill,
    IBattleStartPreBefore, IBattleEnd, IUseListener, IRangeEffectUnit, IRangeEffectSelfUnit{
    public void OnBattleEnd(){
        count.Value = 0;
    }

    public void OnBattleStartPreBefore(){
        count.Value = 0;
    }

    public void OnRangeEffectSelfUnit(Action<ShipUnitController> action){
        foreach (var v in GetShipUnits()){
            if (v.skill is IUse){
                action(v);
            }
        }
    }

    public void OnRangeEffectUnit(Action<ShipUnitController> action){
        foreach (var v in GetShipUnits()){
            if (v.skill is IUse){
                GetAroundUnitsAction(v, (ShipUnitController temp) => {
                    action(temp);
                }, ShipUnitTag.Cannon);
            }
        }
    }

    public void OnUseListener(ShipUnitController shipUnitController, Action action){
        // Uses by units with another flag are ignored.
        if (!IsSameFlag(shipUnitController)){
            return;
        }

        GetAroundUnitsAction(shipUnitController, (ShipUnitController unit) => {
            unit.LoadPower(new PowerData(PowerDataType.PowerExtra, 1));
        }, ShipUnitTag.Cannon);
        Blink();
    }

    public void OnUseListenerPreview(ShipUnitController shipUnitController, Action action){
        if (!IsSameFlag(shipUnitController)){
            return;
        }

        GetAroundUnitsAction(shipUnitController, (ShipUnitController unit) => {
            unit.LoadPowerPreview(new PowerData(PowerDataType.PowerExtra, 1));
        }, ShipUnitTag.Cannon);
        Blink();
    }
}
