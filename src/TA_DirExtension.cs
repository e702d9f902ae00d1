/*
 * Extends directional selection one step further. For each direction given, both handlers look at
 * the cell twice that offset from the target and add what they find to the caller's list, skipping
 * entries already in it. The unit handler adds the cell's unit, and the cell handler adds the cell
 * itself. Both return early when target and ship are set but the target belongs to another side.
 */
using System.Collections.Generic;
using UnityEngine;

public class TA_DirExtension : TalentSkill, ISelectDirUnits, ISelectDirCells
{
    public void OnSelectDirUnits(List<ShipUnitController> units, ShipUnitTag tag, ShipUnitController target, params Vector2Int[] dirs)
    {
        if (target != null && shipController != null && !IsSameFlag(target))
        {
            return;
        }
        foreach (var item in dirs)
        {
            // The offset is doubled, e.g. direction (1,0) becomes (2,0), so a target at (3,4)
            // reaches cell (5,4).
            Vector2Int newDir = item + item;
            Vector2Int coor = newDir + target.coor;
            ShipCell shipCell = GetShipCell(coor.x, coor.y);
            if (shipCell != null && shipCell.shipUnitController != null && !units.Contains(shipCell.shipUnitController))
            {
                units.Add(shipCell.shipUnitController);
            }
        }
    }

    public void OnSelectDirCells(List<ShipCell> cells, ShipUnitController target, params Vector2Int[] dirs)
    {
        if (target != null && shipController != null && !IsSameFlag(target))
        {
            return;
        }
        foreach (var item in dirs)
        {
            Vector2Int newDir = item + item;
            Vector2Int coor = newDir + target.coor;
            ShipCell cell = GetShipCell(coor.x, coor.y);
            if (cell != null)
            {
                // Cells whose status is None are never added, even when they are in range.
                if (cell.shipCellStatus != ShipCellStatus.None && !cells.Contains(cell))
                {
                    cells.Add(cell);
                }
            }
        }
    }
}
