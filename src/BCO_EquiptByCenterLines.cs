/*
 * Option that fills up to three empty enemy cells with a configured unit: the leftmost empty cell
 * on the centre row and on each row next to it. Check passes when any of those three rows has an
 * empty cell. OnOptionInit loads the unit data from args[0] and args[1] and writes its name into
 * the text, and Do places the units. The range query runs the same search and reports the chosen
 * cells.
 */
using Tool.Database;
using UnityEngine;
using Lean.Localization;

/// <summary>
/// 在中间一行及上下相邻两行的最左侧空位逐一装备
/// </summary>
public class BCO_EquiptByCenterLines : BattleChoiceOption,IRangeEffectCell
{
    /// <summary>
    /// Set in OnOptionInit; Do does nothing while it is null.
    /// </summary>
    DataShipUnit dataShipUnit;

    public override bool Check()
    {
        var centerY = enemy.shipData.shipCenter.y;
        foreach (var item in GetEnemyEmptyShipCells())
        {
            if (item.coor.y == centerY || item.coor.y == centerY + 1 || item.coor.y == centerY - 1)
                return true;
        }
        return false;
    }

    public override void OnOptionInit()
    {
        base.OnOptionInit();
        dataShipUnit = UnitData.GetDataShipUnit(args[0], args[1]);
        // The localized name, coloured by rarity, fills placeholder 0; item info is attached only
        // when that replacement happened.
        if (ReplayceIndex(0, LeanLocalization.GetTranslationText(dataShipUnit.Name), RareColor.GetColorByRare(dataShipUnit.Rare)))
        {
            SignItemInfo(new ItemUnit(dataShipUnit, ItemType.ShipUnit));
        }
    }

    public override void Do()
    {
        if (dataShipUnit == null)
            return;

        ShipCell targetCell = null;
        // targetCellLb tracks row centre + 1, and targetCellLt tracks row centre - 1.
        ShipCell targetCellLb = null;
        ShipCell targetCellLt = null;
        var centerY = enemy.shipData.shipCenter.y;
        foreach (var item in GetEnemyEmptyShipCells())
        {
            if (item.coor.y == centerY)
            {
                if (targetCell == null)
                    targetCell = item;
                else 
                {
                    // The smaller x wins, and on a tie the cell found first is kept.
                    if (targetCell.coor.x > item.coor.x)
                        targetCell = item;
                }
            }
            else if(item.coor.y == centerY + 1)
            {
                if (targetCellLb == null)
                    targetCellLb = item;
                else
                {
                    if (targetCellLb.coor.x > item.coor.x)
                        targetCellLb = item;
                }
            }
            else if (item.coor.y == centerY - 1)
            {
                if (targetCellLt == null)
                    targetCellLt = item;
                else
                {
                    if (targetCellLt.coor.x > item.coor.x)
                        targetCellLt = item;
                }
            }
        }

        // Units are placed in the order centre, centre + 1, centre - 1, using the loaded ID and
        // Lv. Example: centre y 2 with empty cells (3,2), (1,2) and (0,3) places units at (1,2)
        // and (0,3); row 1 gets none.
        if (targetCell != null)
            (enemy as EnemyShipController).ReplaceUnit(dataShipUnit.ID, dataShipUnit.Lv, targetCell.coor);
        if (targetCellLb != null)
            (enemy as EnemyShipController).ReplaceUnit(dataShipUnit.ID, dataShipUnit.Lv, targetCellLb.coor);
        if (targetCellLt != null)
            (enemy as EnemyShipController).ReplaceUnit(dataShipUnit.ID, dataShipUnit.Lv, targetCellLt.coor);
    }

    public void OnRangeEffectCell(System.Action<ShipCell> action)
    {
        // Same search as Do, so the preview marks exactly the cells Do would fill on the same
        // grid.
        ShipCell targetCell = null;
        ShipCell targetCellLb = null;
        ShipCell targetCellLt = null;
        var centerY = enemy.shipData.shipCenter.y;
        foreach (var item in GetEnemyEmptyShipCells())
        {
            if (item.coor.y == centerY)
            {
                if (targetCell == null)
                    targetCell = item;
                else
                {
                    if (targetCell.coor.x > item.coor.x)
                        targetCell = item;
                }
            }
            else if (item.coor.y == centerY + 1)
            {
                if (targetCellLb == null)
                    targetCellLb = item;
                else
                {
                    if (targetCellLb.coor.x > item.coor.x)
                        targetCellLb = item;
                }
            }
            else if (item.coor.y == centerY - 1)
            {
                if (targetCellLt == null)
                    targetCellLt = item;
                else
                {
                    if (targetCellLt.coor.x > item.coor.x)
                        targetCellLt = item;
                }
            }
        }

        if (targetCell != null)
            action.Invoke(targetCell);
        if (targetCellLb != null)
            action.Invoke(targetCellLb);
        if (targetCellLt != null)
            action.Invoke(targetCellLt);
    }
}
