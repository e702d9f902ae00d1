/*
 * During turn calculation it records the total power of each player cannon on lines where the
 * player total was above zero and no enemy ship was present. When clear-load ends, it loads that
 * same amount back into each recorded cannon as extra power. The dictionary carries these amounts
 * between the two calls.
 */
using Tool.Database;
using System.Collections.Generic;
using UnityEngine;


public class TS_MissSave : TreasureSkill, ITurnCaculate, IClearLoadEnd
{
    private Dictionary<ShipUnitController, int> dic = new Dictionary<ShipUnitController, int>();

    public void OnTurnCaculate()
    {
        // Cleared on every calculation so amounts from an earlier turn are not reloaded.
        dic.Clear();
        foreach (var item in Singleton<BattleManager>.Instance().battleResultInfos)
        {
            if (item.Value.playerShipController != null && item.Value.enemyShipController == null && item.Value.playerTotal > 0)
            {
                foreach (var unit in GetShipCannonsByLine(item.Value.playerLine))
                {
                    int power = unit.powerDataContainer.TotalPower();
                    
                    // Zero power is skipped, and ContainsKey keeps the first amount when a unit
                    // appears on more than one line.
                    if (power > 0 && !dic.ContainsKey(unit))
                    {
                        dic.Add(unit, power);
                    }
                }
            }
        }
    }

    public void OnClearLoadEnd()
    {
        foreach (var item in dic)
        {
            item.Key.LoadPower(new PowerData(PowerDataType.PowerExtra, item.Value));
        }
    }
}
