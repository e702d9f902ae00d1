/*
 * Option that places a configured enemy unit in one randomly chosen empty cell on the centre row
 * or the rows directly above and below it. Check passes when such a cell exists, and OnOptionInit
 * loads the unit data from args[0] and args[1]. Do draws the cell using a class-name random key.
 * The range query reports every candidate cell, not the one Do picks.
 */
using System.Collections.Generic;
using Tool.Database;
using UnityEngine;
using Lean.Localization;
using Utils;

/// <summary>
/// 在中间一行及上下相邻两行的空位中随机装备一个
/// </summary>
public class BCO_EquiptByCenterLinesRandom : BattleChoiceOption,IRangeEffectCell
{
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

        int centerY = enemy.shipData.shipCenter.y;
        List<ShipCell> targets = new List<ShipCell>();
        foreach (var item in GetEnemyEmptyShipCells())
        {
            if (item.coor.y == centerY || item.coor.y == centerY + 1 || item.coor.y == centerY - 1)
            {
                targets.Add(item);
            }
        }
        // Drawing only from a non-empty list leaves targetCell null when no candidate exists, and
        // then nothing is placed.
        if (targets.Count > 0)
            targetCell = targets.GetRandom("key_" + GetType().Name);

        if (targetCell != null)
            (enemy as EnemyShipController).ReplaceUnit(dataShipUnit.ID, dataShipUnit.Lv, targetCell.coor);
    }

    public void OnRangeEffectCell(System.Action<ShipCell> action)
    {
        var centerY = enemy.shipData.shipCenter.y;
        foreach (var item in GetEnemyEmptyShipCells())
        {
            if (item.coor.y == centerY || item.coor.y == centerY + 1 || item.coor.y == centerY - 1)
            {
                action.Invoke(item);
            }
        }
    }
}
