/*
 * Places one ship unit on a random empty enemy cell in one edge row. args[0] == 0 selects row 0,
 * and any other value selects the last row (grid.height - 1). args[1] and args[2] identify the
 * unit, which OnOptionInit resolves once and shows in text slot 0. Check, Do and OnRangeEffectCell
 * each recompute the same row, so availability, placement and highlighting agree.
 */
using Lean.Localization;
using System.Collections.Generic;
using UnityEngine;
using Utils;

public class BCO_EquiptByEdgeLineEquiptTo : BattleChoiceOption, IRangeEffectCell
{
    Tool.Database.DataShipUnit dataShipUnit;

    public override bool Check()
    {
        int row = args[0] == 0 ? 0 : enemy.shipData.grid.height - 1;
        foreach (ShipCell item in GetEnemyEmptyShipCells())
        {
            if (item.coor.y == row)
            {
                return true;
            }
        }
        return false;
    }
    public override void OnOptionInit()
    {
        base.OnOptionInit();
        dataShipUnit = UnitData.GetDataShipUnit(args[1], args[2]);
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
        List<ShipCell> cells = new List<ShipCell>();
        // Must match the row expression in Check and OnRangeEffectCell, or the highlighted cells
        // would differ from the one filled.
        int row = args[0] == 0 ? 0 : enemy.shipData.grid.height - 1;
        foreach (ShipCell item in GetEnemyEmptyShipCells())
        {
            if (item.coor.y == row)
            {
                cells.Add(item);
            }
        }
        // The null check covers the chosen row having no empty cell by the time Do runs.
        ShipCell cell = cells.GetRandom("key_" + GetType().Name);
        if (cell == null)
        {
            return;
        }
        (enemy as EnemyShipController).ReplaceUnit(dataShipUnit.ID, dataShipUnit.Lv, cell.coor);
    }

    public void OnRangeEffectCell(System.Action<ShipCell> action)
    {
        int row = args[0] == 0 ? 0 : enemy.shipData.grid.height - 1;
        foreach (ShipCell item in GetEnemyEmptyShipCells())
        {
            if (item.coor.y == row)
            {
                action(item);
            }
        }
    }
}
