/*
 * At the end of each battle, if the ship is still alive, restores its HP to the maximum and
 * blinks.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

public class TS_SuckBlood : TreasureSkill,
    IBattleEnd{
    public void OnBattleEnd(){
        if (shipData.currentHP > 0){
            shipData.SetHP_Normal(shipData.maxHP);
            Blink();
        }
    }
}
