/*
 * At battle start, loads args[0] added power into every own cannon and blinks; the range preview
 * marks the same cannons.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

public class TS_StartPowerUp : TreasureSkill,
    IBattleStart,
    IRangeEffectUnit{
    public void OnBattleStart(){
        foreach (var v in GetShipCannons()){
            v.LoadPower(new PowerData(PowerDataType.PowerAdded, args[0]));
        }

        Blink();
    }

    public void OnRangeEffectUnit(Action<ShipUnitController> action){
        foreach (var v in GetShipCannons()){
            action(v);
        }
    }
}
