/*
 * When a ship with the same flag as this treasure's owner loses its shield, creates a power and
 * blinks; the preview path does the same with preview calls.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class TS_ShieldBreakCore : TreasureSkill,
    IShieldBreak{
    public void OnShieldBreak(ShipData shipData){
        if (IsSameFlag(shipData)){
            CreatePower();
            Blink();
        }
    }

    public void OnShieldBreakPreview(ShipData shipData){
        if (IsSameFlag(shipData)){
            CreatePowerPreview();
            BlinkPreview();
        }
    }
}
