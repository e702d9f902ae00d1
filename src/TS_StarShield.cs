/*
 * Before each battle starts, raises the player ship's max shield by args[1] for every full args[0]
 * star coins held, and takes that bonus back when the battle is cleared.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

public class TS_StarShield : TreasureSkill,
    IBattleStartPreBefore,IBattleClear
{
    public void OnBattleClear()
    {
        // num tracks the bonus still applied, so a battle that gave no bonus needs no undo.
        if (num.Value == 0)
        {
            return;
        }
        (shipController.shipData as PlayerShipData).SetMaxShield(-num.Value);
        num.Value = 0;
    }

    public void OnBattleStartPreBefore()
    {
        // Integer division floors the count, so 25 coins with args[0] of 10 and args[1] of 3 gives
        // 2 * 3 = 6.
        int total = Singleton<WantedManager>.Instance().wantedProcess.starCoin / args[0] * args[1];
        if (total <= 0)
        {
            return;
        }
        num.Value += total;
        
        (shipController.shipData as PlayerShipData).SetMaxShield(total);
        Blink();
    }
}
