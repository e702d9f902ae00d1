/*
 * Before this unit's load, raises the added damage of each cannon to its left by args[0], then
 * loads that cannon's added total read after the first load as a second added amount. After that,
 * this unit removes itself from the ship. The preview path follows the same steps with preview
 * loads and preview removal.
 */
using UnityEngine;
using System;

/// <summary>
/// 搭载十
/// 搭载后，将左边的机枪变为额外伤害增加额外伤害之后产生一个额外伤害为额外伤害值+额外伤害增加的值的额外伤害
/// </summary>
public class Skill_OnceAddedDouble: ShipUnitSkill, ILoadPower, IRangeEffectUnit
{
    public void OnLoadPower(PowerData powerData)
    {
        if (powerData.shipUnitController!=shipUnitController)
        {
            return ;
        }
        OnRangeEffectUnit(unit =>
        {
            unit.LoadPower(new PowerData(PowerDataType.PowerAdded, args[ 0 ]));
            // The total is read after the first load. For example, if it reads 4, a further 4 is
            // added.
            int addedTotal = unit.GetUnitPowerAddedTotal();
            unit.LoadPower(new PowerData(PowerDataType.PowerAdded, addedTotal));
        });
        // Removal comes after the loop, so the cannons on the left are boosted before this unit
        // leaves.
        shipController.RemoveUnit(shipUnitController);
        SkillTextFlow();
    }

    public void OnLoadPowerPreview(PowerData powerData)
    {
        if (powerData.shipUnitController!=shipUnitController)
        {
            return ;
        }
        OnRangeEffectUnit(unit =>
        {
            unit.LoadPowerPreview(new PowerData(PowerDataType.PowerAdded, args[ 0 ]));
            int addedTotal = unit.GetUnitPowerAddedTotal();
            unit.LoadPowerPreview(new PowerData(PowerDataType.PowerAdded, addedTotal));
        });
        shipController.RemoveUnitPreview(shipUnitController);
    }

    public void OnRangeEffectUnit(Action<ShipUnitController> action)
    {
        GetDirUnitsAction(unit =>
        {
            action.Invoke(unit);
        }, ShipUnitTag.Cannon, Vector2Int.left);
    }
}
