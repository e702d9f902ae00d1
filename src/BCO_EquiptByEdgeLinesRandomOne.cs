/*
 * Places one ship unit on a random empty enemy cell in either the top or bottom edge row. The unit
 * is chosen once in OnOptionInit from two candidate definitions. Check and OnRangeEffectCell use
 * the same two-row filter as Do. The name shown in text slot 0 is the unit Do later places.
 */
using Lean.Localization;
using System.Collections.Generic;
using UnityEngine;
using Utils;

public class BCO_EquiptByEdgeLinesRandomOne : BattleChoiceOption,IRangeEffectCell
{
    Tool.Database.DataShipUnit dataShipUnit;
    public override bool Check()
    {
        int row = enemy.shipData.grid.height-1;
        foreach (ShipCell item in GetEnemyEmptyShipCells())
        {
            if (item.coor.y==row||item.coor.y==0)
            {
                return true;
            }
        }
        return false;
    }
    public override void OnOptionInit()
    {
        base.OnOptionInit();
        // A rand of 0 picks the definition from args[0..1] and a rand of 1 picks the one from
        // args[2..3]. The pick is made once per init, so the label and the placed unit match.
        int rand = UtilsClass.RandomRange(0, 2);
        if (rand == 0)
        {
            dataShipUnit = UnitData.GetDataShipUnit(args[0], args[1]);
        }
        if (rand == 1)
        {
            dataShipUnit = UnitData.GetDataShipUnit(args[2], args[3]);
        }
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
        int row = enemy.shipData.grid.height - 1;
        foreach (ShipCell item in GetEnemyEmptyShipCells())
        {
            // Both edge rows are pooled into one list before a single draw, so a row with more
            // empty cells supplies more candidates.
            if (item.coor.y == row || item.coor.y == 0)
            {
                cells.Add(item);
            }
        }

        // The null check covers the case where both edge rows are full.
        ShipCell cell = cells.GetRandom("key_" + GetType().Name);
        if (cell == null)
        {
            return;
        }
        (enemy as EnemyShipController).ReplaceUnit(dataShipUnit.ID, dataShipUnit.Lv, cell.coor);

    }
    public void OnRangeEffectCell(System.Action<ShipCell> action)
    {
        int row = enemy.shipData.grid.height - 1;
        foreach (ShipCell item in GetEnemyEmptyShipCells())
        {
            if (item.coor.y == row || item.coor.y == 0)
            {
                action(item);
            }
        }
    }
}
