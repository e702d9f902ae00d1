/*
 * After the player's turn is over in battle round 2, adds the white color to every power in the
 * hand, then blinks.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.Events;

public class TS_Spindrift : TreasureSkill,
    IPlayerTurnAfterOver{
    public void OnPlayerTurnAfterOver(){
        if (IsBattleRoundEqualTo(2)){
            foreach (var v in Singleton<PowerManager>.Instance().GetHandPowers()){
                v.AddColor(PowerColor.White);
            }

            Blink();
        }
    }
}
