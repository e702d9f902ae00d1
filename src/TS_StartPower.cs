/*
 * In battle round 1, after the player's turn setup, loads args[0] extra power into every own
 * cannon and blinks; the range preview marks all own cannons.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

public class TS_StartPower : TreasureSkill,
    IPlayerTurnPreAfter,
    IRangeEffectUnit{
    public void OnPlayerTurnPreAfter(){
        if (IsBattleRoundEqualTo(1)){
            foreach (var v in GetShipCannons()){
                v.LoadPower(new PowerData(PowerDataType.PowerExtra, args[0]));
            }

            Blink();
        }
    }

    public void OnRangeEffectUnit(Action<ShipUnitController> action){
        foreach (var v in GetShipCannons()){
            action(v);
        }
    }
}
