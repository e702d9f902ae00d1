/*
 * At each player turn, checks every grid row of the ship and loads args[0] extra power into each
 * cannon of any row that holds three or more cannons. The range hook uses the same row test, so
 * the highlighted units are the ones that gain power.
 */
using UnityEngine;

public class TS_ThreeCannonLine : TreasureSkill, IPlayerTurn, IRangeEffectSelfUnit
{
    public void OnPlayerTurn()
    {
        for (int i = 0; i < shipData.grid.height; i++)
        {
            var list = GetShipCannonsByLine(i);
            if (list.Count >= 3)
            {
                foreach (var item in list)
                {
                    item.LoadPower(new PowerData(PowerDataType.PowerExtra, args[0]), false);
                }
                // Blink fires once for each qualifying row.
                Blink();
            }
        }
    }

    public void OnRangeEffectSelfUnit(System.Action<ShipUnitController> action)
    {
        for (int i = 0; i < shipData.grid.height; i++)
        {
            var list = GetShipCannonsByLine(i);
            if (list.Count >= 3)
            {
                foreach (var item in list)
                {
                    action.Invoke(item);
                }
            }
        }
    }
}
