/*
 * Option that removes one player unit: the one with the largest x on the player row offset by
 * args[0] from the ship centre. Check finds and stores that unit and fails when the row has none.
 * OnOptionInit writes its name into the text, and Do removes the stored unit.
 */
using System;
using Tool.Database;
using UnityEngine;
using Lean.Localization;

/// <summary>
/// 指定行消耗x坐标最大的一个船队成员，无惩罚
/// </summary>
public class BCO_DestroyByLine : BattleChoiceOption, IRangeEffectUnit
{
    ShipUnitController target;

    public override bool Check()
    {
        //不存在符合条件的目标
        target = null;
        // With centre y 4 and an args[0] of -1, row 3 is searched. A unit with equal x does not
        // replace one found earlier.
        foreach (var item in GetPlayerLineUnits(player.shipData.shipCenter.y + args[0]))
        {
            if (target == null)
                target = item;
            else
            {
                if (target.coor.x < item.coor.x)
                    target = item;
            }
        }
        if (target == null)
            return false;

        return true;
    }

    public override void OnOptionInit()
    {
        base.OnOptionInit();
        if (target == null)
            return;
        DataShipUnit unitData = target.unitData.GetData();
        // The localized unit name, coloured by rarity, fills placeholder 0; item info is attached
        // only if that replacement happened.
        if (ReplayceIndex(0, LeanLocalization.GetTranslationText(unitData.Name), RareColor.GetColorByRare(unitData.Rare)))
        {
            SignItemInfo(new ItemUnit(target.unitData, ItemType.ShipUnit));
        }
    }

    public override void Do()
    {
        player.RemoveUnit(target);
    }

    public void OnRangeEffectUnit(Action<ShipUnitController> action)
    {
        // Repeats Check's search instead of reading target, so the result follows the grid at the
        // time of the call.
        ShipUnitController targetUnit = null;
        foreach (var item in GetPlayerLineUnits(player.shipData.shipCenter.y + args[0]))
        {
            if (targetUnit == null)
                targetUnit = item;
            else
            {
                if (targetUnit.coor.x < item.coor.x)
                    targetUnit = item;
            }
        }
        if (targetUnit != null)
            action.Invoke(targetUnit);
    }
}
