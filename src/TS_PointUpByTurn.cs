/*
 * After each player turn it raises the leftmost hand energy's power by one and blinks; nothing
 * happens when no energy is returned.
 */
using Tool.Database;
using UnityEngine;
public class TS_PointUpByTurn : TreasureSkill,IPlayerTurnAfter
    {
    public void OnPlayerTurnAfter()
    {
        var target = Singleton<PowerManager>.Instance().GetLeftestHandPowerEnergyData();
        if (target != null)
        {
            target.power += 1;
            Blink();
        }
    }
}
