/*
 * Places up to two ship units on empty enemy cells lying in the enemy ship's center row or in the
 * row just above or below it. OnOptionInit resolves both unit definitions from args[0..3] and
 * writes their localized names, colored by rarity, into text slots 0 and 1. Check and
 * OnRangeEffectCell use the same three-row filter, so the option is offered and highlighted
 * exactly when Do has a candidate. Do takes two of the qualifying rows through RandomValues and
 * then one random empty cell from each chosen row.
 */
using Lean.Localization;
using System.Collections.Generic;
using UnityEngine;
using Utils;

public class BCO_EquiptByCenterLinesRandomTwo : BattleChoiceOption, IRangeEffectCell
{
    Tool.Database.DataShipUnit dataShipUnit_1;
    Tool.Database.DataShipUnit dataShipUnit_2;

    public override bool Check()
    {
        int row = enemy.shipData.shipCenter.y;
        foreach (ShipCell item in GetEnemyEmptyShipCells())
        {
            if (item.coor.y == row || item.coor.y == row + 1 || item.coor.y == row - 1)
            {
                return true;
            }
        }
        return false;
    }
    public override void OnOptionInit()
    {
        base.OnOptionInit();
        dataShipUnit_1 = UnitData.GetDataShipUnit(args[0], args[1]);
        if (ReplayceIndex(0, LeanLocalization.GetTranslationText(dataShipUnit_1.Name), RareColor.GetColorByRare(dataShipUnit_1.Rare)))
        {
            SignItemInfo(new ItemUnit(dataShipUnit_1, ItemType.ShipUnit));
        }

        dataShipUnit_2 = UnitData.GetDataShipUnit(args[2], args[3]);
        if (ReplayceIndex(1, LeanLocalization.GetTranslationText(dataShipUnit_2.Name), RareColor.GetColorByRare(dataShipUnit_2.Rare)))
        {
            SignItemInfo(new ItemUnit(dataShipUnit_2, ItemType.ShipUnit));
        }
    }



    public override void Do()
    {
        // Returns early only when both definitions are missing. If just one is missing, placement
        // still runs for that index.
        if (dataShipUnit_1 == null && dataShipUnit_2 == null)
        {
            return;
        }

        int row = enemy.shipData.shipCenter.y;

        // Groups the qualifying empty cells by row (y). `columns` records each row once, in
        // first-seen order, so it holds one to three values. Example: center y=4 with empty cells
        // only at y=3 and y=5 gives keys {3,5}.
        Dictionary<int, List<ShipCell>> keyValuePairs = new();
        List<int> columns = new();
        foreach (ShipCell item in GetEnemyEmptyShipCells())
        {
            if (item.coor.y == row || item.coor.y == row + 1 || item.coor.y == row - 1)
            {
                if (!keyValuePairs.ContainsKey(item.coor.y))
                {
                    keyValuePairs.Add(item.coor.y, new List<ShipCell>());
                    columns.Add(item.coor.y);
                }
                keyValuePairs[item.coor.y].Add(item);
            }
        }

        // Both this draw and the per-row draws below pass the same key string, built from the
        // class name.
        List<int> targetCells = columns.RandomValues(2, "key_" + GetType().Name);
        List<ShipCell> cells = new();
        foreach (int i in targetCells)
        {
            cells.Add(keyValuePairs[i].GetRandom("key_" + GetType().Name));
        }
        // The position in `cells` decides the unit. The cell from the first chosen row gets
        // dataShipUnit_1 and the cell from the second gets dataShipUnit_2. If fewer than two cells
        // were drawn, the later unit is not placed.
        for (int i = 0; i < cells.Count; i++)
        {
            if (i == 0 && cells[i] != null)
            {
                (enemy as EnemyShipController).ReplaceUnit(dataShipUnit_1.ID, dataShipUnit_1.Lv, cells[i].coor);
            }
            else if (i == 1 && cells[i] != null)
            {
                (enemy as EnemyShipController).ReplaceUnit(dataShipUnit_2.ID, dataShipUnit_2.Lv, cells[i].coor);
            }
        }
    }
    public void OnRangeEffectCell(System.Action<ShipCell> action)
    {
        int row = enemy.shipData.shipCenter.y;
        foreach (ShipCell item in GetEnemyEmptyShipCells())
        {
            if (item.coor.y == row || item.coor.y == row + 1 || item.coor.y == row - 1)
            {
                action(item);
            }
        }
    }
}
