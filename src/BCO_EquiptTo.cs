/*
 * Places args[0] copies of the unit given by args[1] and args[2] on random empty cells. args[3] ==
 * 0 targets the player's ship and args[3] == 1 targets the enemy's. Check requires at least one
 * empty cell on the chosen side. For any other args[3], Check passes and Do places nothing. Player
 * placement wraps the definition in a new UnitData, while enemy placement passes only ID and
 * level.
 */
using Lean.Localization;
using UnityEngine;
using Utils;

public class BCO_EquiptTo : BattleChoiceOption, IRangeEffectCell
{
    Tool.Database.DataShipUnit dataShipUnit;
    public override bool Check()
    {
        if (args[3] == 0)
        {
            if (GetPlayerEmptyShipCells().Count == 0)
            {
                return false;
            }
            return true;
        }
        else if (args[3] == 1)
        {
            if (GetEnemyEmptyShipCells().Count == 0)
            {
                return false;
            }
            return true;
        }
        // Reached for any args[3] other than 0 or 1.
        return true;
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

        if (args[3] == 0)
        {
            // The null check skips any null entry this draw yields.
            foreach (ShipCell item in GetPlayerEmptyShipCells().RandomValues(args[0]))
            {
                if (item != null)
                {
                    (player as PlayerShipController).ReplaceUnit(new UnitData(dataShipUnit), item.coor);
                }
            }
        }
        else if (args[3] == 1)
        {
            foreach (ShipCell item in GetEnemyEmptyShipCells().RandomValues(args[0]))
            {
                if (item != null)
                {
                    (enemy as EnemyShipController).ReplaceUnit(dataShipUnit.ID, dataShipUnit.Lv, item.coor);
                }
            }
        }
    }

    /// <summary>
    /// Highlights the enemy's empty cells when args[3] is 1, else the player's empty cells.
    /// </summary>
    public void OnRangeEffectCell(System.Action<ShipCell> action)
    {
        foreach (ShipCell item in args[3] == 1 ? GetEnemyEmptyShipCells() : GetPlayerEmptyShipCells())
        {
            action(item);
        }
    }
}
