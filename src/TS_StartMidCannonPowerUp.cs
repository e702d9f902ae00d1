/*
 * At battle start, loads args[0] added power into each own cannon on line shipCenter.y and blinks;
 * the range preview marks the same cannons.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

public class TS_StartMidCannonPowerUp : TreasureSkill,
    IBattleStart,
    IRangeEffectUnit{
    public void OnBattleStart(){
        foreach (var v in GetShipCannonsByLine(shipData.shipCenter.y)){
            v.LoadPower(new PowerData(PowerDataType.PowerAdded, args[0]));
        }

        Blink();
    }

    public void OnRangeEffectUnit(Action<ShipUnitController> action){
        foreach (var v in GetShipCannonsByLine(shipData.shipCenter.y)){
            action(v);
        }
    }
}
