/*
 * At battle start, loads args[0] added power into each own cannon on line shipCenter.y - 1 and
 * blinks; the range preview marks the same cannons.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

public class TS_StartDownCannonPowerUp : TreasureSkill,
    IBattleStart,
    IRangeEffectUnit{
    public void OnBattleStart(){
        foreach (var v in GetShipCannonsByLine(shipData.shipCenter.y - 1)){
            v.LoadPower(new PowerData(PowerDataType.PowerAdded, args[0]));
        }

        Blink();
    }

    public void OnRangeEffectUnit(Action<ShipUnitController> action){
        foreach (var v in GetShipCannonsByLine(shipData.shipCenter.y - 1)){
            action(v);
        }
    }
}
