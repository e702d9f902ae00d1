/*
 * At the end of turn calculation, it turns purple the hand energy returned by
 * GetGreatestHandPowerLowerColor and blinks; it does nothing when none is returned.
 */
using UnityEngine;

public class TS_PurpleHighPoint : TreasureSkill, ITurnCaculateEnd
{
    public void OnTurnCaculateEnd()
    {
        var target = Singleton<PowerManager>.Instance().GetGreatestHandPowerLowerColor();
        if (target != null)
        {
            target.SetColor(PowerColor.Purple);
            Blink();
        }
    }
}
