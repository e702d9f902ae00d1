/*
 * At the start of the player turn in the round given by args[0], it adds a public source to
 * Buff_PowerRate on each cannon among the ship's center units. The range methods show those center
 * cannons as affected. They mark center cells that hold no unit or a non-cannon unit as error
 * cells.
 */
using UnityEngine;
using Tool.Database;

public class TS_PowerRateCenter : TreasureSkill, IPlayerTurnPre, IRangeEffectUnit, IRangeEffectErrorCell
{
    public void OnPlayerTurnPre()
    {
        if (IsBattleRoundEqualTo(args[0]))
        {
            foreach (var item in GetShipCenterUnit())
            {
                if (item.shipUnitTag == ShipUnitTag.Cannon) 
                {
                    item.AddBuff<Buff_PowerRate>().AddSourcePublic();
                }          
            }
            Blink();
        }
    }

    public void OnRangeEffectUnit(System.Action<ShipUnitController> action)
    {
        foreach (var item in GetShipCenterUnit())
        {
            if (item.shipUnitTag == ShipUnitTag.Cannon) 
            {
                action(item);
            }   
        }
    }

    public void OnRangeEffectErrorCell(System.Action<ShipCell> action)
    {
        foreach (var item in GetShipCenterCell())
        {
            // The null check comes first, so empty cells are flagged without reading shipUnitTag.
            if (item.shipUnitController == null || item.shipUnitController.shipUnitTag != ShipUnitTag.Cannon) {
                action(item);
            }
        }
    }
}
