/*
 * Places the same unit (args[0], args[1]) on up to two enemy cells: the empty cell with the
 * smallest x in the last row, and the one with the smallest x in row 0. Check passes when either
 * edge row has any empty cell. Do and OnRangeEffectCell run the same selection, so the highlighted
 * cells are exactly the ones filled.
 */
using Lean.Localization;
using UnityEngine;
using Utils;

public class BCO_EquiptByEdgeLines : BattleChoiceOption, IRangeEffectCell
{

    Tool.Database.DataShipUnit dataShipUnit;
    public override bool Check()
    {
        int row = enemy.shipData.grid.height - 1;
        foreach (ShipCell item in GetEnemyEmptyShipCells())
        {
            if (item.coor.y == row || item.coor.y == 0)
            {
                return true;
            }
        }
        return false;
    }
    public override void OnOptionInit()
    {
        base.OnOptionInit();
        dataShipUnit = UnitData.GetDataShipUnit(args[0], args[1]);
        if (ReplayceIndex(0, LeanLocalization.GetTranslationText(dataShipUnit.Name), RareColor.GetColorByRare(dataShipUnit.Rare)))
        {
            SignItemInfo(new ItemUnit(dataShipUnit, ItemType.ShipUnit));
        }
    }

    public override void Do()
    {
        if (dataShipUnit == null)
        {
            return;
        }
        // cell1 tracks the last row and cell2 tracks row 0. Each keeps the empty cell with the
        // smallest x seen so far. Example: empty cells at x=3 and then x=1 in the last row leave
        // cell1 at x=1.
        ShipCell cell1 = null, cell2 = null;
        int row = enemy.shipData.grid.height - 1;
        foreach (ShipCell item in GetEnemyEmptyShipCells())
        {
            if (item.coor.y == row)
            {
                if (cell1 == null)
                {
                    cell1 = item;
                }
                else
                {
                    if (cell1.coor.x > item.coor.x)
                    {
                        cell1 = item;
                    }
                }
            }
            else if (item.coor.y == 0)
            {
                if (cell2 == null)
                {
                    cell2 = item;
                }
                else
                {
                    if (cell2.coor.x > item.coor.x)
                    {
                        cell2 = item;
                    }
                }
            }
        }
        // The two placements are independent, so a full edge row still lets the other row be
        // filled.
        if (cell1 != null)
        {
            (enemy as EnemyShipController).ReplaceUnit(dataShipUnit.ID, dataShipUnit.Lv, cell1.coor);
        }
        if (cell2 != null)
        {
            (enemy as EnemyShipController).ReplaceUnit(dataShipUnit.ID, dataShipUnit.Lv, cell2.coor);
        }
    }

    public void OnRangeEffectCell(System.Action<ShipCell> action)
    {
        // Same selection as Do. Keep the two in sync so the preview shows the cells that will
        // actually be filled.
        ShipCell cell1 = null, cell2 = null;
        int row = enemy.shipData.grid.height - 1;
        foreach (ShipCell item in GetEnemyEmptyShipCells())
        {
            if (item.coor.y == row)
            {
                if (cell1 == null)
                {
                    cell1 = item;
                }
                else
                {
                    if (cell1.coor.x > item.coor.x)
                    {
                        cell1 = item;
                    }
                }
            }
            else if (item.coor.y == 0)
            {
                if (cell2 == null)
                {
                    cell2 = item;
                }
                else
                {
                    if (cell2.coor.x > item.coor.x)
                    {
                        cell2 = item;
                    }
                }
            }
        }
        if (cell1 != null)
        {
            action(cell1);
        }
        if (cell2 != null)
        {
            action(cell2);
        }
    }
}
