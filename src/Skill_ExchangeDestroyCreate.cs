/*
 * When a position exchange passes CheckExchangeHasUnit, the unit in the cell that is not this
 * unit's cell is removed and 6 power of color args[0] is created. The preview does the same with
 * preview calls, and the range effect lists every ship unit as a possible target.
 */
using UnityEngine;
using static EventCenter;

/// <summary>
/// 位置交换摧毁产生灵力
/// </summary>
public class Skill_ExchangeDestroyCreate : ShipUnitSkill, IExchange, IRangeEffectUnit
{
    public void OnExchange(ShipCell shipCell_1, ShipCell shipCell_2)
    {
        if (CheckExchangeHasUnit(shipCell_1, shipCell_2))
        {
            ShipCell shipCell = null;
            // The target is picked by comparison with this unit's cell: if cell 1 is this unit's
            // cell, cell 2's unit is removed; in any other case cell 1's unit is.
            if (shipCell_1 == shipUnitController.shipCell)
            {
                shipCell = shipCell_2;
            }
            else
            {
                shipCell = shipCell_1;
            }
            if (shipCell != null && shipCell.shipUnitController != null)
            {
                shipController.RemoveUnit(shipCell.shipUnitController);
                CreatePower(6, (PowerColor)args[0]);
                SkillTextFlow();
            }
        }
    }
    public void OnExchangePreview(ShipCell shipCell_1, ShipCell shipCell_2)
    {
        if (CheckExchangeHasUnit(shipCell_1, shipCell_2))
        {
            ShipCell shipCell = null;
            if (shipCell_1 == shipUnitController.shipCell)
            {
                shipCell = shipCell_2;
            }
            else
            {
                shipCell = shipCell_1;
            }
            if (shipCell != null && shipCell.shipUnitController != null)
            {
                shipController.RemoveUnitPreview(shipCell.shipUnitController);
                CreatePowerPreview(6, (PowerColor)args[0]);
            }
        }
    }

    public void OnRangeEffectUnit(System.Action<ShipUnitController> action)
    {
        foreach (ShipUnitController unit in GetShipUnits())
        {
            action(unit);
        }
    }
}
